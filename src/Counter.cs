/*
 * Keeps an integer count that starts at zero. Each change is written into the first
 * TextMeshProUGUI found on this object or its children.
 */
using UnityEngine;
using TMPro;
public class Counter : MonoBehaviour
{
    private int _counter;
    private TextMeshProUGUI _text;
    void Awake()
    {
        _counter = 0;
        _text = GetComponentInChildren<TextMeshProUGUI>();
    }

    public void AddOne()
    {
        _counter++;

        _text.SetText("" + _counter);
    }
    public void Reset()
    {
        _counter = 0;
        _text.SetText("" + _counter);
    }
    public int GetCounter()
    {
        return _counter;
    }
}
