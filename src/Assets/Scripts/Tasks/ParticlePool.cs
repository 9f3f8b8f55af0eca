/*
 * Keeps a fixed pool of dust and clean particle objects under this transform and reuses them on
 * request. At Awake, CreatePool instantiates ten of each, inactive. CreateParticle picks the list
 * by type, and ActivateParticle then moves, scales and enables the first inactive object in it.
 * Instance exposes the first pool that woke up.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParticlePool : MonoBehaviour
{
    private static ParticlePool _instance;

    [SerializeField] private GameObject _dustParticle;
    [SerializeField] private GameObject _cleanParticle;

    private List<GameObject> _dustParticles;
    private List<GameObject> _cleanParticles;

    private int _maxParticles = 10;

    public enum ParticleType {
        Dust,
        Clean
    }

    public static ParticlePool Instance {
        get { return _instance; }
    }

    private void Awake()
    {
        if (_instance == null) {
            _instance = this;
        } else {
            // A second pool removes only this component, not its GameObject.
            Destroy(this);
        }
    
        CreatePool();
    }

    /// <summary>
    /// Create particle pool to be cloned later.
    /// </summary>
    private void CreatePool()
    {
        _dustParticles = new List<GameObject>();
        _cleanParticles = new List<GameObject>();
        // Each pass makes one dust and one clean object, so both lists end with _maxParticles
        // entries.
        for (int i = 0; i < _maxParticles; i++) {
            GameObject tempObj = Instantiate(_dustParticle, transform);
            tempObj.SetActive(false);
            _dustParticles.Add(tempObj);
            GameObject cleanObj = Instantiate(_cleanParticle, transform);
            cleanObj.SetActive(false);
            _cleanParticles.Add(cleanObj);
        }
    }

    public void CreateParticle(Vector3 pos, Vector3 scale, ParticleType type)
    {
        // Any type other than Dust selects the clean list.
        ActivateParticle(pos, scale, type == ParticleType.Dust ? _dustParticles : _cleanParticles);
    }

    public void CreateParticle(Vector3 pos, ParticleType type)
    {
        ActivateParticle(pos, Vector3.one, type == ParticleType.Dust ? _dustParticles : _cleanParticles);
    }

    /// <summary>
    /// Check for INACTIVE particles and set the chosen particle to active.
    /// </summary>
    /// <param name="pos">Particle position</param>
    /// <param name="scale">Particle scale</param>
    /// <param name="objs">Pool list</param>
    private void ActivateParticle(Vector3 pos, Vector3 scale, List<GameObject> objs)
    {
        // If all pooled objects are active, the request is dropped and nothing is shown; an object
        // becomes available again only once something deactivates it.
        for (int i = 0; i < objs.Count; i++) {
            if (!objs[i].activeInHierarchy) {
                objs[i].transform.position = pos;
                objs[i].transform.localScale = scale;
                objs[i].SetActive(true);
                return;
            }
        }
    }
}
