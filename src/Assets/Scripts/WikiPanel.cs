/*
 * Jumps a scrolling content panel so a chosen title sits at the top.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WikiPanel : MonoBehaviour
{
    [SerializeField]
    RectTransform _contentPanel;
    [SerializeField]
    List<RectTransform> _contentTitles;
    Vector2 _targetPos;

    float _offset;

    // Start is called before the first frame update
    void Start()
    {
        _targetPos = _contentPanel.anchoredPosition;
        // The first title's Y becomes the zero point, so index 0 scrolls to 0. With titles at -20
        // and -320, index 1 gives 320 - 20 = 300.
        _offset = _contentTitles[0].anchoredPosition.y;
    }

    public void JumpToPosition(int index)
    {
        _targetPos.y = - _contentTitles[index].anchoredPosition.y + _offset;
        // Clamped to 0 up to the content height minus the last title's height, so the panel never
        // scrolls past its end.
        _targetPos.y = Mathf.Clamp(_targetPos.y, 0f, _contentPanel.sizeDelta.y - _contentTitles[_contentTitles.Count - 1].sizeDelta.y);

        _contentPanel.anchoredPosition = _targetPos;
    }
}
