using UnityEngine;

/// <summary>
/// The player's camera. ShakeCamera jolts it about where it rests, by up to intensity, for duration
/// seconds, dying down over that time when fade is set, and then puts it back.
/// </summary>
public class PlayerCam : Overridable.SingletonBehaviour<PlayerCam>
{
    private Vector3 _restPosition;
    private float _intensity;
    private float _duration;
    private float _timeLeft;
    private bool _fade;

    public void ShakeCamera(float intensity, float duration, bool fade)
    {
        // A shake that starts during another keeps the first rest position.
        if (_timeLeft <= 0)
        {
            _restPosition = transform.position;
        }

        _intensity = intensity;
        _duration = duration;
        _timeLeft = duration;
        _fade = fade;
    }

    void Update()
    {
        if (_timeLeft <= 0)
        {
            return;
        }

        _timeLeft -= Time.deltaTime;
        if (_timeLeft <= 0)
        {
            transform.position = _restPosition;
            return;
        }

        float strength = _fade ? _intensity * _timeLeft / _duration : _intensity;
        transform.position = _restPosition + new Vector3(Random.Range(-strength, strength), Random.Range(-strength, strength));
    }
}
