using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the dialogue box and types each line in its speaker's colour and voice, waiting for a tap
/// or key before the next.
/// </summary>
public class DialogueManager : MonoBehaviour
{
    public GameObject dialogueBox;
    public TextBox textBox;
    public float charTime = 0.03f;

    public IEnumerator ExecuteDialogueEvent(DialogueEvent de)
    {
        dialogueBox.SetActive(true);
        foreach (DialogueLine line in de.lines)
        {
            textBox.ConfigureTextBox(true, charTime, SoundClipManager.GetCharacterSoundClip(line.speakerChar));
            textBox.GetComponent<Text>().color = SpriteManager.GetCharacterColor(line.speakerChar);
            yield return textBox.WriteText(line.dLine, true);
        }

        if (!de.keepLastLineOnscreen)
        {
            dialogueBox.SetActive(false);
        }
    }
}
