/*
 * Caches the GameObject's Transform: Start fills the cache, and the getter fills it on first read
 * if anything reads it before Start has run.
 */
using UnityEngine;

public class BaseMonoBehaviour : MonoBehaviour
{
    private Transform _myTransform;

    [HideInInspector]
    public Transform myTransform
    {
        get
        {
            if (_myTransform == null)
            {
                _myTransform = gameObject.GetComponent<Transform>();
            }

            return _myTransform;
        }

        set
        {
            _myTransform = value;
        }
    }

    public virtual void Start()
    {
        myTransform = gameObject.GetComponent<Transform>();
    }
}
