// Stand-in for a Xamarin.Forms platform (no renderer runs here): the platform services that
// Forms needs to run headless in a console head or a test, as Android would report them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Headless
{
    /// <summary>
    /// Init installs headless platform services, a main-thread synchronization context, fixed phone
    /// screen info and an empty system-resource provider, so Xamarin.Forms can run without a
    /// renderer. Work sent to the main thread, through BeginInvokeOnMainThread or the context, runs
    /// under the single MainThread lock, so only one such piece runs at a time. URIs the app opens
    /// are kept in OpenedUris.
    /// </summary>
    public static class HeadlessForms
    {
        /// <summary>The URIs the app asked the platform to open, in order.</summary>
        public static List<Uri> OpenedUris { get; } = new List<Uri>();

        /// <summary>Held while the main thread works, so a drawing sees the screen at rest.</summary>
        public static object MainThread { get; } = new object();

        public static void Init()
        {
            Device.PlatformServices = new HeadlessPlatformServices();
            SynchronizationContext.SetSynchronizationContext(new MainThreadContext());
            Device.Info = new HeadlessDeviceInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, HeadlessResourcesProvider>();
        }

        /// <summary>
        /// The UI code's continuations after an await run one at a time on the main thread, as a
        /// platform's UI thread would run them.
        /// </summary>
        class MainThreadContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback callback, object state)
                => ThreadPool.QueueUserWorkItem(_ => Send(callback, state));

            public override void Send(SendOrPostCallback callback, object state)
            {
                lock (MainThread)
                {
                    var previous = Current;
                    SetSynchronizationContext(this);
                    try
                    {
                        callback(state);
                    }
                    finally
                    {
                        SetSynchronizationContext(previous);
                    }
                }
            }

            public override SynchronizationContext CreateCopy() => this;
        }

        class HeadlessDeviceInfo : DeviceInfo
        {
            public override Size PixelScreenSize => new Size(1080, 1920);
            public override Size ScaledScreenSize => new Size(360, 640);
            public override double ScalingFactor => 3;
        }

        class HeadlessResourcesProvider : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        class HeadlessTicker : Ticker
        {
            Timer _timer;
            protected override void EnableTimer() => _timer = new Timer(_ => SendSignals(), null, 16, 16);
            protected override void DisableTimer() => _timer?.Dispose();
        }

        /// <summary>The application's store (Forms keeps its image cache there): a folder in the data folder.</summary>
        class FolderStorage : IIsolatedStorageFile
        {
            readonly string _root;

            public FolderStorage(string root)
            {
                _root = root;
                Directory.CreateDirectory(root);
            }

            string Full(string path) => Path.Combine(_root, path);

            public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));
            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));
            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));
            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTime(Full(path))));
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => Task.FromResult<Stream>(File.Open(Full(path), mode, access));
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(File.Open(Full(path), mode, access, share));
        }

        class HeadlessPlatformServices : IPlatformServices
        {
            [ThreadStatic]
            static Queue<Action> _posted;

            /// <summary>
            /// Always false here, so Forms never marshals to the main thread; on Android it is true
            /// whenever the caller is off the UI thread.
            /// </summary>
            public bool IsInvokeRequired => false;
            public string RuntimePlatform => Device.Android;
            public OSAppTheme RequestedTheme => OSAppTheme.Light;

            /// <summary>
            /// Runs the action now, one at a time as on a main thread; one posted while another
            /// runs waits until that one ends.
            /// </summary>
            public void BeginInvokeOnMainThread(Action action)
            {
                lock (MainThread)
                {
                    if (_posted != null)
                    {
                        _posted.Enqueue(action);
                        return;
                    }
                    _posted = new Queue<Action>();
                    try
                    {
                        action();
                        while (_posted.Count > 0)
                            _posted.Dequeue()();
                    }
                    finally
                    {
                        _posted = null;
                    }
                }
            }
            public Ticker CreateTicker() => new HeadlessTicker();
            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

            public string GetHash(string input)
            {
                using (var md5 = MD5.Create())
                    return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(input))).Replace("-", "");
            }

            public string GetMD5Hash(string input) => GetHash(input);
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size == NamedSize.Large ? 22 : size == NamedSize.Small ? 12 : 16;
            public Color GetNamedColor(string name) => Color.Default;

            public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
            {
                using (var client = new HttpClient())
                    return new MemoryStream(await client.GetByteArrayAsync(uri));
            }

            public IIsolatedStorageFile GetUserStoreForApplication() => new FolderStorage(Path.Combine(Plugin.Settings.DataFolder.Path, "forms"));

            /// <summary>
            /// The URI is only recorded and printed; on Android, Forms starts an activity to view
            /// it.
            /// </summary>
            public void OpenUriAction(Uri uri)
            {
                OpenedUris.Add(uri);
                Console.WriteLine($"[open] {uri}");
            }

            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                Timer timer = null;
                timer = new Timer(_ =>
                {
                    if (!callback()) timer.Dispose();
                }, null, interval, interval);
            }

            public void QuitApplication() { }

            /// <summary>
            /// Every view measures as 100 by 20 here, while a real platform measures the native
            /// control.
            /// </summary>
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(100, 20));
        }
    }
}
