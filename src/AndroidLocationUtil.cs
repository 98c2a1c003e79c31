using System;
using UnityEngine;

public class AndroidLocationUtil
{
	public static string GetCountry2CharISO()
	{
		using (AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				using (AndroidJavaClass androidJavaClass2 = new AndroidJavaClass("com.obvovan.location.LocationUtil"))
				{
					// The current activity is passed as the only argument of the Java static
					// method.
					string text = androidJavaClass2.CallStatic<string>("getCountryLocation2CharISO", new object[1] { androidJavaObject });
					if (text != null)
					{
						// Only the first two characters are kept and upper-cased, e.g. "fr-x"
						// becomes "FR".
						if (text.Length > 2)
						{
							text = text.Substring(0, 2);
						}
						return text.ToUpper();
					}
					// A null result is logged and returned rather than thrown, so callers must
					// handle null.
					UnityEngine.Debug.LogError("[AndroidLocationUtil] Our LocationUtil java class returned null for the 2 char ISO country code");
					return null;
				}
			}
		}
	}
}
