/*
 * Pairs a fill colour with a border colour. Three presets exist: a gray outline on transparent,
 * solid dark fill and border, and a dark outline on transparent. Their names tie them to the
 * default, filled and to-enter states of a code entry.
 */
using Xamarin.Forms;
using SQLite.Net;
using SQLite.Net.Attributes;

namespace RaldaNix.MyDealer.Core
{
    public class ValidationCodeColor
    {
        public Color Filling { get; set; }
        public Color Border { get; set; }

        public static ValidationCodeColor DefaultValidationCodeColor()
        {
            return new ValidationCodeColor(Color.Transparent, Color.Gray);
        }

        public static ValidationCodeColor NumberFilled()
        {
            return new ValidationCodeColor(Colors.Dark, Colors.Dark);
        }

        public static ValidationCodeColor NumberToEnter()
        {
            return new ValidationCodeColor(Color.Transparent, Colors.Dark);
        }

        /// <summary>
        /// Both colours are stored as given, and the setters stay public.
        /// </summary>
        public ValidationCodeColor(Color filling, Color border)
        {
            Filling = filling;
            Border = border;
        }
    }
}
