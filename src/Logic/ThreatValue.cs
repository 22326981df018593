using System;

namespace AotPC.Logic
{
    /// <summary>
    /// One entry of a tower's threat matrix.
    /// </summary>
    [Serializable]
    public class ThreatValue
    {
        private int value;

        public int Value { get { return value; } }
        public bool IsAdded { get; set; }

        public ThreatValue(int value)
        {
            this.value = value;
        }
    }
}
