/*
 * Moves the child Rafaga along a looping path computed only from server network time, so clients
 * place it alike without sending positions. The path circles this object's position with a radius
 * and height that oscillate. On the server the object destroys itself. On clients, Update places
 * and aims Rafaga each frame only while a five-second coroutine finds it within LodRange of the
 * world camera. That coroutine also toggles the animator's "Flap" bool, and OnDrawGizmos draws the
 * path ahead.
 */
using System.Collections;
using UnityEngine;

public class SimpleDeterministicRafaga : MonoBehaviour
{
    public Transform    Rafaga;
    public double       NetworkTimeOffset = 0.01;
    public float        CircleRadius = 100;
    public float        HeightVariance = 50;
    public float        Speed = 0.2f;
    public float        HeightFrequency = 0.1f;              
    public float        CircleFrequency = 0.1f;
    public float        CircleVariance = 100;
    public float        GizmoPredictionLength = 10000;
    public float        GizmoPredictionStep = 100;

    public float        LodRange = 700;

    private Animator    _animator;
    private bool        _flapping;
    private Vector3     _nextPos;

    public Vector2      ScaleLimits;

    private float       _currentTime;

    public bool         Debug;
    [SerializeField]
    private bool        _isInRange;

    private Transform   _cameraTransform;

    void Start()
    {
        _animator = Rafaga.GetComponentInChildren<Animator>();
        StartCoroutine(SlowUpdate());
        // Scale is random per instance, so unlike the path it differs between clients.
        Rafaga.transform.localScale = Vector3.one * Random.Range(ScaleLimits.x, ScaleLimits.y);

        // Without a camera manager _cameraTransform stays null, so SlowUpdate never tests range
        // and _isInRange keeps its serialized value.
        if (!Singleton<CameraManager>.HasInstance())
        {
            return;
        }
        var cam = Singleton<CameraManager>.Instance.WorldCamera;
        if (cam != null)
        {
            _cameraTransform = cam.transform;
        }
    }

    void Update()
    {
        if (uLink.Network.isServer)
        {
            // Destroy takes effect at the end of the frame, so the rest of this Update still runs
            // once.
            Destroy(gameObject);
        }

        _currentTime = (float)uLink.NetworkTime.serverTime;

        if (!uLink.Network.isClient || !_isInRange)
        {
            return;
        }

        var currentPos = GetPosition(_currentTime);
        // currentPos is applied as a local position, while _nextPos is NetworkTimeOffset seconds
        // ahead in world space, so LookAt faces the direction of travel.
        _nextPos = transform.position + GetPosition(_currentTime + NetworkTimeOffset);
        Rafaga.transform.localPosition = currentPos;
        Rafaga.transform.LookAt(_nextPos);
    }

    IEnumerator SlowUpdate()
    {
        var wait = new WaitForSeconds(5);
        while (true)
        {
            if (uLink.Network.isServer || !Rafaga || !_cameraTransform)
            {
                yield return wait;
                continue;
            }
            // The value is applied before toggling, so once running the bool alternates every 5
            // seconds; skipped iterations leave it unchanged.
            _animator.SetBool("Flap", _flapping);

            // The test uses the computed path position plus this object's position, not Rafaga's
            // transform.
            _isInRange = Vector3.Distance(transform.position + GetPosition(_currentTime), _cameraTransform.position) < LodRange;

            yield return wait;
            _flapping = !_flapping;
        }
    }

    Vector3 GetPosition(double time)
    {
        // Speed over circumference gives the angular rate; with Speed 0.2 and radius 100 it is
        // about 0.000318 radians per second, about 19,740 seconds per loop.
        var circleSpeed = (Speed / (2f * Mathf.PI * CircleRadius));
        var circlePos = (float)(time * circleSpeed);

        // The radius swings between CircleRadius ± CircleVariance, 0 to 200 with defaults.
        var radiusMod = CircleRadius + Mathf.Sin(circlePos * CircleFrequency) * CircleVariance;

        // Cos is remapped from -1..1 to 0..1, giving 0..HeightVariance before the vector is
        // scaled.
        var heightOffset = ((Mathf.Cos(circlePos * HeightFrequency) / 2) + 0.5f) * HeightVariance;

        // The height is scaled by radiusMod as well, so with defaults it reaches 50 × 200.
        return new Vector3(Mathf.Cos(circlePos), heightOffset, Mathf.Sin(circlePos)) * radiusMod;
    }

    private void OnDrawGizmos()
    {
        if (Rafaga == null || !Debug)
        {
            return;
        }

        Gizmos.color = Color.red;
        Gizmos.DrawLine(Rafaga.transform.position, Rafaga.transform.position + Rafaga.transform.forward * 5);

        Gizmos.color = Color.blue;
        Gizmos.DrawWireSphere(transform.position, 1);

        var lastPos = Vector3.zero;
        // The preview covers NetworkTimeOffset × GizmoPredictionLength seconds (100 with defaults)
        // in steps of NetworkTimeOffset × GizmoPredictionStep (1 second), about 100 segments.
        for (var time = _currentTime; time < _currentTime + (NetworkTimeOffset * GizmoPredictionLength); time += (float)NetworkTimeOffset * GizmoPredictionStep)
        {
            var pos = transform.position + GetPosition(time);
            // The first point pairs with itself, so no segment is drawn from the origin.
            if (lastPos == Vector3.zero)
            {
                lastPos = pos;
            }

            Gizmos.DrawLine(pos, lastPos);
            lastPos = pos;
        }

        Gizmos.color = Color.green;
        Gizmos.DrawCube(_nextPos, Vector3.one * 0.1f);
        Gizmos.color = Color.white;
    }
}
