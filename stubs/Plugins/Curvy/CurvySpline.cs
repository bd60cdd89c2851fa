// Stand-in of FluffyUnderware.Curvy: a spline through its control points (the child segments), taken as straight lines.
using System.Collections.Generic;
using UnityEngine;

namespace FluffyUnderware.Curvy
{
    public class CurvySplineSegment : MonoBehaviour { }

    public class CurvySpline : MonoBehaviour
    {
        public List<CurvySplineSegment> ControlPoints
        {
            get
            {
                List<CurvySplineSegment> points = new List<CurvySplineSegment>();
                for (int i = 0; i < transform.childCount; i++)
                {
                    CurvySplineSegment seg = transform.GetChild(i).GetComponent<CurvySplineSegment>();
                    if (seg != null) points.Add(seg);
                }
                return points;
            }
        }

        public float Length
        {
            get
            {
                List<CurvySplineSegment> points = ControlPoints;
                float len = 0;
                for (int i = 1; i < points.Count; i++)
                    len += Vector3.Distance(points[i - 1].transform.position, points[i].transform.position);
                return len;
            }
        }

        // position at the relative distance _tf (0..1) along the spline
        public Vector3 InterpolateFast(float _tf)
        {
            Vector3 tangent;
            return Interpolate(_tf, out tangent);
        }

        public Vector3 Interpolate(float _tf, out Vector3 _tangent)
        {
            List<CurvySplineSegment> points = ControlPoints;
            _tangent = Vector3.right;
            if (points.Count == 0) return transform.position;
            // _tf is clamped and treated as a share of the summed straight-segment length, unlike
            // Curvy, where the TF parameter need not be proportional to distance travelled.
            float dist = Mathf.Clamp01(_tf) * Length;
            for (int i = 1; i < points.Count; i++)
            {
                Vector3 a = points[i - 1].transform.position;
                Vector3 b = points[i].transform.position;
                float len = Vector3.Distance(a, b);
                if (len <= 0) continue;
                _tangent = (b - a) / len;
                if (dist <= len || i == points.Count - 1)
                    return Vector3.Lerp(a, b, Mathf.Clamp01(dist / len));
                dist -= len;
            }
            return points[points.Count - 1].transform.position;
        }

        public void Destroy()
        {
            Object.Destroy(gameObject);
        }
    }

    public class CurvySplineMoveEventArgs : System.EventArgs { }

    public class CurvySplineMoveEvent
    {
        event System.Action<CurvySplineMoveEventArgs> mListeners;
        public void AddListener(System.Action<CurvySplineMoveEventArgs> _call) { mListeners += _call; }
        public void Invoke(CurvySplineMoveEventArgs _args) { if (mListeners != null) mListeners(_args); }
    }
}

namespace FluffyUnderware.Curvy.Controllers
{
    // moves its object along the spline at Speed units a second, turned to the way it goes
    public class SplineController : MonoBehaviour
    {
        public CurvySpline Spline;
        public float Speed;
        public float RelativePosition;
        public bool IsPlaying;
        public CurvySplineMoveEvent OnEndReached = new CurvySplineMoveEvent();

        CurvySpline GetSpline()
        {
            if (Spline == null && transform.parent != null)
                Spline = transform.parent.GetComponentInChildren<CurvySpline>();
            return Spline;
        }

        public void Play()
        {
            IsPlaying = true;
            Place();
        }

        public void Stop()
        {
            IsPlaying = false;
            RelativePosition = 0;
        }

        void Place()
        {
            CurvySpline spline = GetSpline();
            if (spline == null) return;
            Vector3 tangent;
            transform.position = spline.Interpolate(RelativePosition, out tangent);
            transform.rotation = Quaternion.Euler(0, 0, Mathf.Atan2(tangent.y, tangent.x) * Mathf.Rad2Deg);
        }

        void Update()
        {
            CurvySpline spline = GetSpline();
            if (!IsPlaying || spline == null) return;
            float len = spline.Length;
            if (len <= 0) return;
            float to = Mathf.Min(RelativePosition * len + Speed * Time.deltaTime, len);
            RelativePosition = to / len;
            Place();
            // In this stub the controller always stops and raises OnEndReached at the end, unlike
            // Curvy's SplineController, which can loop or ping-pong depending on its clamping
            // setting.
            if (to >= len)
            {
                IsPlaying = false;
                OnEndReached.Invoke(new CurvySplineMoveEventArgs());
            }
        }
    }
}
