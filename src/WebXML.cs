/*
 * Fetches a remote notice as XML and shows it as a banner once the game has been played more than
 * once. GetXML downloads and parses the document, and ParseXML reads its Enable, Title, Link and
 * Version fields. The banner appears only when the notice is enabled and its version is newer than
 * the stored one. Clicking the banner opens the link, stores that version so the same notice is
 * not shown again, and destroys the banner.
 */
using UnityEngine;
using System.Collections;
using System.Xml;

public class WebXML : MonoBehaviour {
	/*
	 =======================================================================================================================
	    public var
	 =======================================================================================================================
	 */
	public Transform	textTitle;

	/*
	 =======================================================================================================================
	    local var
	 =======================================================================================================================
	 */
	string				strLink = string.Empty;
	/// <summary>
	/// Set only by ParseXML; while empty, SaveVersion and the click handler do nothing.
	/// </summary>
	string				strVersion = string.Empty;

	/*
	 =======================================================================================================================
	    main function
	 =======================================================================================================================
	 */
	void Start() {
		if ( OptionManager.GetInst().GetPlayCount() > 1 ) {
			this.StartCoroutine( GetXML() );
		}
	}

	void Update() {
	}

	void SaveVersion() {
		if ( strVersion == string.Empty ) {
			return;
		}

		EncryptedPlayerPrefs.SetString( "WEBNOTI_VERSION", strVersion );
		EncryptedPlayerPrefs.Save();
	}

	/// <summary>
	/// A missing stored value counts as "0". Integers are compared, so stored 3 and web 4 returns
	/// true while equal versions return false. Text that is not an integer makes int.Parse throw.
	/// </summary>
	bool CompareVersion() {
		string	saveVersion = EncryptedPlayerPrefs.GetString( "WEBNOTI_VERSION" );
		if ( saveVersion == string.Empty ) {
			saveVersion = "0";
		}

		int		nSaveVersion = int.Parse( saveVersion );
		int		nWebVersion = int.Parse( strVersion );
		if ( nSaveVersion < nWebVersion ) {
			return true;
		}

		return false;
	}

	IEnumerator GetXML() {
		string		url = Enums.WEB_NOTI_URL;
		using WWW	www = new WWW(url);

		yield return www;
		if ( www.error == null ) {
			Debug.Log( "Loaded following XML " + www.text );
			XmlDocument		xmlDoc = new XmlDocument();
			// A null resolver stops XmlDocument from fetching external DTDs or entities named in
			// the downloaded text.
			xmlDoc.XmlResolver = null;
			xmlDoc.LoadXml(www.text.Trim());
			// The path is relative to the document, so it matches only a root element named
			// WebNoti.
			ParseXML(xmlDoc.SelectNodes("WebNoti"));
		}
		else {
			Debug.Log("ERROR: " + www.error);
		}
	}

	void ParseXML(XmlNodeList nodes) {
		if ( nodes.Count < 1 ) {
			return;
		}

		XmlNode		node = nodes[0];
		// SelectSingleNode returns null for a missing child, so any of these four elements being
		// absent throws on InnerText.
		string		enable = node.SelectSingleNode("Enable").InnerText;
		string		title = node.SelectSingleNode("Title").InnerText;
		strLink = node.SelectSingleNode("Link").InnerText;
		strVersion = node.SelectSingleNode("Version").InnerText;

		Debug.Log("WebNoti Enable " + enable);
		Debug.Log("WebNoti Link " + strLink);
		Debug.Log("WebNoti Title " + title);

		if ( enable.ToUpper() == "TRUE" && CompareVersion() ) {
			// updating ui
			if ( csGameManager.GetInst().GetGameMode() == enGameMode.GM_MENU ) {
				ComponentUtil.ShowObject(transform, true);
			}

			ComponentUtil.ChangeText(textTitle, title);

			StartCoroutine( ComponentUtil.MoveToCo( transform, new Vector3( 0, 3, 0 ), 30 ) );
		}
	}

	/// <summary>
	/// Needs a collider on this object; clicks before a link is parsed are ignored.
	/// </summary>
	void OnMouseUp() {
		if ( strLink != string.Empty ) {
			Application.OpenURL(strLink);
			SaveVersion();
			Destroy( gameObject );
		}
	}
}
