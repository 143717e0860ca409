/*
 * Serializable pair of float bounds; nothing here checks that Minimum is not above Maximum.
 */
using UnityEngine;
using System;
using DigitalRuby.PyroParticles;

namespace DigitalRuby.PyroParticles
{
    [Serializable]
    public struct RangeOfFloats
    {
        public float Minimum;
        public float Maximum;
    }
}
