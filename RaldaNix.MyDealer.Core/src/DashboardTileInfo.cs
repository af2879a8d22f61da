/*
 * Holds one dashboard tile as Json.NET reads it, with each property mapped to a lowercase JSON key
 * through JsonProperty. The parameterless constructor serves deserialization and DefaultCategory,
 * and the full constructor sets every property in one call.
 */
using System;
using Newtonsoft.Json;

namespace RaldaNix.MyDealer.Core
{
	public class DashboardTileInfo
	{
		[JsonProperty("module_id")]
		public string ModuleID { get ; set; }

		[JsonProperty("modulename")]
		public string ModuleName { get; set; }

		[JsonProperty("id")]
		public int ID { get; set; }

		[JsonProperty("title")]
		public string Title { get; set; }

		[JsonProperty("subtitle")]
		public string Subtitle { get; set; }

		[JsonProperty("thumb")]
		public string Thumb { get; set; }

		[JsonProperty("thumbwide")]
		public string ThumbWide { get ; set; }

		[JsonProperty("date")]
		public DateTime Date { get; set; }

		public DashboardTileInfo()
		{
		}

		public DashboardTileInfo(string moduleID, 
			string moduleName,
			int id,
			string title, 
			string subtitle, 
			string thumb, 
			string thumbWide,
			DateTime date)
		{
			ModuleID = moduleID;
			ModuleName = moduleName;
			ID = id;
			Title = title;
			Subtitle = subtitle;
			Thumb = thumb;
			ThumbWide = thumbWide;
			Date = date;
		}

		/// <summary>
		/// Joins title and subtitle with a dash; a null part formats as empty, so Title "A" with a
		/// null Subtitle gives "A - ".
		/// </summary>
		public string CompleteTitle
		{
			get {
				return string.Format ("{0} - {1}", Title, Subtitle);
			}
		}


		/// <summary>
		/// Returns a blank tile: strings null, ID zero, Date DateTime.MinValue.
		/// </summary>
		public static DashboardTileInfo DefaultCategory()
		{
			return new DashboardTileInfo ();
		}



	}
}
