// Stand-in for the site-lock server (sitelock.example), which cannot be had here. It records the site
// names that it is sent and always refuses the licence check: it answers a positive protection value.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	internal static class SiteLockServer
	{
		internal const string host = "sitelock.example";
		internal const int protectionValue = 3;
		internal static readonly List<string> sites = new List<string>();

		internal static string Answer(Uri uri)
		{
			if (uri.AbsolutePath.EndsWith("urlcodes.php"))
			{
				foreach (string pair in uri.Query.TrimStart('?').Split('&'))
					if (pair.StartsWith("sitename=")) sites.Add(pair.Substring("sitename=".Length));
				return "";
			}
			return protectionValue.ToString();
		}
	}
}
