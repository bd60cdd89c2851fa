// Stand-in of PigeonCoopToolkit.Effects.Trails: a trail renderer holding its state (nothing is drawn).
using UnityEngine;

namespace PigeonCoopToolkit.Effects.Trails
{
    public class TrailRendererData
    {
        public Material TrailMaterial = new Material();
    }

    public class Trail : MonoBehaviour
    {
        public bool Emit = true;
        public TrailRendererData TrailData = new TrailRendererData();
    }
}
