/*
 * Gets the device's two-letter country code on Android by passing the current Unity activity to a
 * static method on a Java LocationUtil class through AndroidJavaClass, then trims and upper-cases
 * the answer.
 */
using System;
using UnityEngine;

public class AndroidLocationUtil
{
	public static string GetCountry2CharISO()
	{
		using (AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject currentActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				using (AndroidJavaClass locationUtilClass = new AndroidJavaClass("com.obvovan.location.LocationUtil"))
				{
					string countryCode = locationUtilClass.CallStatic<string>("getCountryLocation2CharISO", new object[1] { currentActivity });
					// A null answer is logged and returned as null, and longer answers are cut, so
					// "usa" becomes "US".
					if (countryCode != null)
					{
						if (countryCode.Length > 2)
						{
							countryCode = countryCode.Substring(0, 2);
						}
						return countryCode.ToUpper();
					}
					UnityEngine.Debug.LogError("[AndroidLocationUtil] Our LocationUtil java class returned null for the 2 char ISO country code");
					return null;
				}
			}
		}
	}
}
