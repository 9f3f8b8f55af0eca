/*
 * Shows a timed speech bubble: the text types in one character every 0.05 seconds and stays for
 * the given time. It then deletes one character per frame before the bubble hides.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SpeechBubbleSystem : MonoBehaviour
{
    private static SpeechBubbleSystem _instance;
    public static SpeechBubbleSystem Instance
    {
        get { return _instance; }
    }

    [SerializeField] float _appearDisappearTime;
    [SerializeField] GameObject _speechBubble;
    [SerializeField] Text _text;
    [SerializeField] RectTransform _tv;
    [SerializeField] RectTransform _rthv;

    bool _isVisible;

    string _parsedText = "";

    private void Awake()
    {
        //create instance or destroy this
        if (_instance == null)
        {
            _instance = this;
        }
        else
        {
            // Removes only this component; its GameObject stays.
            Destroy(this);
        }

    }

    public void ShowMessage(string message, float time = 3)
    {
        // Stopping running coroutines lets a new message cut off the old one instead of both
        // writing to _text.
        StopAllCoroutines();
        StartCoroutine(MessageCoroutine(message, time));
    }

    IEnumerator MessageCoroutine(string message, float time)
    {
        _parsedText = "";

        _text.text = _parsedText;
        _speechBubble.SetActive(true);

        // For a 20 character message with time 3, the bubble shows for about twice
        // _appearDisappearTime plus 1 second of typing plus 3 seconds, plus 20 frames of deletion.
        yield return new WaitForSeconds(_appearDisappearTime);

        for (int i = 0; i < message.Length; i++)
        {
            _parsedText = _parsedText.Insert(i, message[i].ToString());
            _text.text = _parsedText;

            yield return new WaitForSeconds(0.05f);
        }

        yield return new WaitForSeconds(time);

        for (int i = 0; i < message.Length; i++)
        {
            // Truncates from the last index: for abc the steps give ab, then a, then empty.
            _parsedText = _parsedText.Remove(message.Length - 1 - i);
            _text.text = _parsedText;
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSeconds(_appearDisappearTime);
        _speechBubble.SetActive(false);
    }

}
