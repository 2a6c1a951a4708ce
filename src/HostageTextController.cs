/*
 * Caches its TextMeshProUGUI in Awake and holds a level manager reference; its per-frame update
 * does nothing.
 */
using TMPro;
using UnityEngine;

public class HostageTextController : MonoBehaviour
{
    [SerializeField] private LevelManager _levelManager;
    private TextMeshProUGUI _tmp;
    private void Awake()
    {
        _tmp = gameObject.GetComponent<TextMeshProUGUI>();
    }

    private void Update()
    {

    }

}
