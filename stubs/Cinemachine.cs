// Stand-in for the Cinemachine package: the virtual camera with its noise component and the impulse source, as
// plain holders of their values.
using System.Collections.Generic;
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineComponentBase : MonoBehaviour { }

    public class CinemachineBasicMultiChannelPerlin : CinemachineComponentBase
    {
        public float m_AmplitudeGain;
        public float m_FrequencyGain = 1f;
    }

    public class CinemachineVirtualCamera : MonoBehaviour
    {
        private readonly List<CinemachineComponentBase> _pipeline = new List<CinemachineComponentBase>();

        public T AddCinemachineComponent<T>() where T : CinemachineComponentBase, new()
        {
            var c = new T();
            _pipeline.Add(c);
            return c;
        }

        public T GetCinemachineComponent<T>() where T : CinemachineComponentBase
        {
            foreach (var c in _pipeline) if (c is T t) return t;
            return null;
        }
    }

    public class CinemachineImpulseSource : MonoBehaviour
    {
        /// <summary>How many impulses were generated.</summary>
        public int impulseCount { get; private set; }
        public void GenerateImpulse() => impulseCount++;
    }
}

namespace Cinemachine.Utility
{
    // The scripts import this namespace and use nothing from it.
    public static class UnityVectorExtensions { }
}
