/*
 * Serializable pair of int bounds; nothing here checks that Minimum is not above Maximum.
 */
using UnityEngine;
using System;
using DigitalRuby.PyroParticles;

namespace DigitalRuby.PyroParticles
{
    [Serializable]
    public struct RangeOfIntegers
    {
        public int Minimum;
        public int Maximum;
    }
}
