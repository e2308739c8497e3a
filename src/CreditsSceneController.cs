/*
 * Builds a credits layout from a text asset. Start splits the text into lines and groups them into
 * Credit entries, each a title line followed by name lines and closed by a blank line. It then
 * creates one title object per Credit with its names stacked beneath it. CreditsSceneController
 * only registers a back-button action on Awake.
 */
using UnityEngine;
using System.Collections.Generic;
using MalbersAnimations;

public class Credit
{
    public string       title;
    public List<string> names = new List<string> ();
}

public class NamesGenerator : MonoBehaviour
{
    public TextAsset namesAsset;
    public GameObject creditGO;
    public GameObject nameGO;

    public Transform  parentTo;

    private List<Credit> credits     = new List<Credit> ();
    /// <summary>
    /// Starts true so the first non-empty line becomes a title, and is set true again whenever a
    /// blank line closes a credit.
    /// </summary>
    private bool         isTitleLine = true;

    public void Start ()
    {
        string namesString = namesAsset.text;

        string currentLine = string.Empty;
        Credit credit = new Credit ();

        for (int i = 0; i < namesString.Length; i++)
        {
            char c = namesString [i];
            // Lines are only handled at '\n', so text after the last newline is dropped. A credit
            // is stored only when a blank line follows its last name, and two blank lines in a row
            // store an extra empty Credit.
            if(c == '\n')
            {
                // Carriage returns are skipped below, so CRLF files read as LF ones.
                if(string.IsNullOrEmpty(currentLine))
                {
                    //New Credit
                    credits.Add(credit);
                    credit = new Credit ();

                    isTitleLine = true;
                }
                else if(isTitleLine)
                {
                    credit.title = currentLine;
                    isTitleLine = false;
                }
                else
                {
                    credit.names.Add(currentLine);
                }

                currentLine = string.Empty;
            }
            else if(c != '\r')
            {
                currentLine += c;
            }
        }

        for(int i = 0; i < credits.Count; i++)
        {
            GameObject newCreditGO = Instantiate (creditGO);
            newCreditGO.name = credits[i].title;

            newCreditGO.GetComponent <UnityEngine.UI.Text> ().text = credits [i].title;

            newCreditGO.transform.SetParent (parentTo, true);
            // SetParent keeps the world position. The title is then put at the world origin and
            // moved 5 units up its own axis, so every title starts at the same spot.
            newCreditGO.transform.position = Vector3.zero;

            newCreditGO.transform.Translate (0, 5f, 0);

            Debug.Log ("-----");
            Debug.Log (credits [i].title);

            for(int j = 0; j < credits[i].names.Count; j++)
            {
                GameObject newNameGO = Instantiate (nameGO);
                newNameGO.name = credits [i].names [j];

                newNameGO.GetComponent <UnityEngine.UI.Text> ().text = credits [i].names [j];

                newNameGO.transform.SetParent (newCreditGO.transform, true);
                newNameGO.transform.localPosition = Vector3.zero;
                // Names sit below their title, 0.686 units per row along their own down axis,
                // starting one row down: the third name (j = 2) lands at -2.058.
                newNameGO.transform.Translate (0, (j + 1) * -.686f, 0, Space.Self);

                Debug.Log (credits [i].names [j]);
            }
        }
    }
}

public class CreditsSceneController : SceneController
{
    public override void Awake ()
    {
        base.Awake ();
        DeviceBackButtonManager.AddActionToStack ("scene_back");
    }
}
