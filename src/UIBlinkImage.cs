/*
 * Each frame while AllowAnimating is true, moves an Image's alpha back and forth within the
 * BlinkAlpha bounds. Play and Stop switch the animation on and off, and Reset sets alpha to the
 * upper bound.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class UIBlinkImage : MonoBehaviour 
{
    public Image ImageRef;

    public Vector2 BlinkAlpha = new Vector2(0.25f, 0.5f);

    public float BlinkSpeed = 2.5f;
    public bool RandomAlpha = true;

    private Color _color;
    private float _targetAlpha;

    [HideInInspector]
    public bool AllowAnimating = true;

    void OnEnable()
    {
        _color = ImageRef.color;
        _targetAlpha = BlinkAlpha.x; 
    }

    void Update()
    {
        if (ImageRef && AllowAnimating)
        {
            // Lerp closes a share of the remaining gap each frame: BlinkSpeed 2.5 at 60 fps closes
            // about 4% per frame, so alpha only nears the target, and the 0.01 bands below choose
            // the next target.
            _color.a = Mathf.Lerp(_color.a, _targetAlpha, Time.deltaTime * BlinkSpeed);
           

            if (_color.a > _targetAlpha)
            {
                if (_color.a <= _targetAlpha + 0.01f)
                    _targetAlpha = (RandomAlpha) ? Random.Range(BlinkAlpha.x, BlinkAlpha.y) : BlinkAlpha.y;
            }

            else
            {
                if (_color.a >= _targetAlpha - 0.01f)
                    _targetAlpha = (RandomAlpha) ? Random.Range(BlinkAlpha.x, BlinkAlpha.y) : BlinkAlpha.x;
            }

            ImageRef.color = _color;
        }
    }

    public void Play()
    {
        AllowAnimating = true;
    }

    public void Stop()
    {
        AllowAnimating = false;
    }

    public void Reset()
    {
        _color.a = BlinkAlpha.y;
        ImageRef.color = _color;
    }
}
