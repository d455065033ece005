using UnityEngine;

/// <summary>
/// Sample script showing how easy it is to implement a language selection drop-down list using the Localization class.
/// </summary>

[RequireComponent(typeof(UIPopupList))]
[AddComponentMenu("NGUI/Interaction/Language Selection")]
public class LanguageSelection : MonoBehaviour
{
	UIPopupList mList;

	void Awake ()
	{
		mList = GetComponent<UIPopupList>();
		Refresh();
	}

	/// <summary>
	/// This is registered in Start, after Awake's Refresh has set the initial value, so that setup
	/// does not reassign the language.
	/// </summary>
	void Start () { EventDelegate.Add(mList.onChange, delegate() { Localization.language = UIPopupList.current.value; }); }

	/// <summary>
	/// Locate all localization components and update the list accordingly.
	/// </summary>

	public void Refresh ()
	{
		if (mList != null && Localization.knownLanguages != null)
		{
			// Clearing first keeps repeated Refresh calls from duplicating entries.
			mList.Clear();

			for (int i = 0, imax = Localization.knownLanguages.Length; i < imax; ++i)
				mList.items.Add(Localization.knownLanguages[i]);

			mList.value = Localization.language;
		}
	}
}
