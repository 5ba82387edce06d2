/*
 * Parses a JSON ad request, checks that it names both an ad type and a placement id, and passes
 * the placement id to the handler registered for that type.
 */
using System;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

public static class AdUtils
{
	public static bool TypeShowAd(string adParameterJson, Dictionary<string, Action<string>> showHandlers)
	{
		if (string.IsNullOrEmpty(adParameterJson))
		{
			Debug.LogWarning("null ad parameter ");
			return false;
		}

		var parameterNode = SimpleJSON.JSONNode.Parse(adParameterJson);
		if (parameterNode == null)
		{
			Debug.LogWarning("wrong ad parameter");
			return false;
		}


		string adTypeStr = parameterNode[AppConst.AdTypeKey];
		if (string.IsNullOrEmpty(adTypeStr))
		{
			Debug.LogWarning("ShowAd must have AdType");
			return false;
		}

		string placementId = parameterNode[AppConst.AdPlacementIdKey];
		if (string.IsNullOrEmpty(placementId))
		{
			Debug.LogWarning("ShowAd must have PlacementId");
			return false;
		}

		// Returns true only when a handler exists and was invoked; an empty input, a null parse
		// result, a missing field or an unknown type logs a warning and returns false.
		if (showHandlers.ContainsKey(adTypeStr))
		{
			showHandlers[adTypeStr].Invoke(placementId);
			return true;
		}

		Debug.LogWarning("not support adtype" + adTypeStr);
		return false;
	}
}
