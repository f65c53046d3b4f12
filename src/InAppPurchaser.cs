/*
 * Declares the purchasable product identifiers and a parameterless delegate type for language
 * changes.
 */
using UnityEngine;
using SmartLocalization;
using NativeDialog = NPBinding.NativeDialog;
using Common;



public enum InAppSKUS
{
		RemoveAds,
		Get3Combos,
		Get10Combos,
		Get20Combos,
		Get100Combos
}

public delegate void LanguageChanged ();
