/*
 * Serializable record of button text, a stat name and a value range.
 */
using System;

namespace Player
{
    [Serializable]
    public class StatsChangeItem
    {
        public string buttonText;
        public string statName;
        public float minValue;
        public float maxValue;
    }
}
