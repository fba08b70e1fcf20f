/*
 * Copies page ranges from a reader into a PdfCopy and reworks bookmark trees to fit those ranges.
 * Bookmarks are Hashtables whose "Page" value reads like "3 FitV 0", or which hold a "Named"
 * destination looked up in a merged table of named destinations. ProcessBookmarks drops the nodes
 * outside the range, lifts their children into their place and shifts the page numbers of the
 * rest.
 */
using System;
using iTextSharp.text.pdf;
using System.Collections;

namespace brilaLio
{
	internal class PdfPageRearranger
	{
		#region bookmarks
		/// <summary>
		/// Gives the explicit "Page" string, or else the one stored for the node's "Named"
		/// destination. It returns null if neither is found.
		/// </summary>
		private static string GetPageString(Hashtable map,Hashtable destinations)
		{
			string page = (string)map["Page"];
			if(page == null)
			{
				string named = (string)map["Named"];
				if(named != null)
					page = (string)destinations[named];
			}
			return page;
		}
		/// <summary>
		/// Returns the leading integer, or 0 if the text is null or unparsable, and leaves page
		/// holding the rest. For "12 FitV 0" it returns 12 and page becomes " FitV 0".
		/// </summary>
		private static int GetPageNo(ref string page)
		{
			int pageNo = 0;
			if(page != null)
			{
				page = page.Trim();
				int pos = page.IndexOf(' ');
				if(pos < 0)
				{
					Int32.TryParse(page,out pageNo);
				}
				else
				{
					Int32.TryParse(page.Substring(0,pos),out pageNo);
					page = page.Substring(pos);
				}
			}
			return pageNo;
		}
		/// <summary>
		/// Only a GoTo action with a page it can resolve is tested. Any other bookmark counts as a
		/// hit and is kept.
		/// </summary>
		private static bool CheckHit(Hashtable map,Hashtable destinations,int from,int to)
		{
			bool hit = true;
			int pageNo = 0;
			if("GoTo".Equals(map["Action"]))
			{
				string page = GetPageString(map,destinations);
				if(page != null)
				{
					pageNo = GetPageNo(ref page);
					if(pageNo < from || pageNo > to)
					{
						hit = false;
					}
				}
			}
			return hit;
		}
		public static Hashtable GetNamedDestinations(PdfReader reader)
		{
			// Hashtable.Add throws ArgumentException if a name appears in both sources.
			Hashtable destinations = new Hashtable((IDictionary)SimpleNamedDestination.GetNamedDestination(reader,false));
			Hashtable nameTreeDestinations = new Hashtable((IDictionary)SimpleNamedDestination.GetNamedDestination(reader,true));
			foreach(DictionaryEntry de in nameTreeDestinations)
			{
				destinations.Add(de.Key,de.Value);
			}
			return destinations;
		}
		/// <summary>
		/// Rewrites the page as the shifted number plus the rest. With " FitV 0" and 3 + 8, the
		/// result is "11 FitV 0". "Named" is dropped so the explicit page is used. A page number of
		/// 0 leaves the node unchanged.
		/// </summary>
		private static void ShiftBookmarkNode(ref Hashtable node,Hashtable destinations,int shiftOffset)
		{
			string page = GetPageString(node,destinations);
			int pageNo = GetPageNo(ref page);
			if(pageNo != 0)
			{
				pageNo += shiftOffset;
				node["Page"] = pageNo + page;
				node.Remove("Named");
			}
		}
		/// <summary>
		/// Works in place and recurses into "Kids" before deciding on a node. The from, to and
		/// offset values pass down unchanged.
		/// </summary>
		public static ArrayList ProcessBookmarks(ArrayList list,Hashtable destinations,int from,int to,int numOfPages,int shiftOffset)
		{
			if(list == null)
				return null;
			int count = 0;
			for(int i=0,total=list.Count;i<total;i++)
			{
				// count is the net index drift caused by removals and insertions. Take [A (out of
				// range, kids B, C), D]. At i=0, A is removed and B and C are inserted, so count
				// becomes 1. At i=1, idx is 2, which is D. The lifted kids are skipped because
				// they were already processed.
				int idx = i + count;
				Hashtable node = (Hashtable)list[idx];
				bool hit = CheckHit(node,destinations,from,to);
				ArrayList kids = (ArrayList)node["Kids"];
				if(kids != null)
				{
					node["Kids"] = ProcessBookmarks(kids,destinations,from,to,numOfPages,shiftOffset);
				}
				if(!hit)
				{
					list.RemoveAt(idx);
					count--;
					if(kids != null && kids.Count > 0)
					{
						list.InsertRange(idx,kids);
						count += kids.Count;
					}
				}
				else
				{
					ShiftBookmarkNode(ref node,destinations,shiftOffset);
				}
			}
			return list;
		}
		#endregion
		public static void AddPages(PdfReader reader,PdfCopy writer)
		{
			AddPages(reader,writer,1,reader.NumberOfPages);
		}
		/// <summary>
		/// Copies pages one by one in the direction of the range, and closes the reader when done,
		/// even on failure.
		/// </summary>
		public static void AddPages(PdfReader reader,PdfCopy writer,int from,int to)
		{
			try
			{
				int step = from <= to ? 1 : -1;
				// The loop starts one step before from and adds pages until it adds to. For from 5
				// and to 3, the step is -1 and pageNo starts at 6, so pages 5, 4 and 3 are added.
				for(int pageNo = from - step;pageNo != to;)
					writer.AddPage(writer.GetImportedPage(reader,pageNo += step));
			}
			finally
			{
				SharpHelper.ClosePdf(reader,null);
			}
		}
	}
}
