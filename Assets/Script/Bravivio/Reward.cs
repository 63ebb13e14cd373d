/*
 * Holds one reward entry: a type string, an amount and a received flag.
 */
using UnityEngine;
using Bravivio;

namespace Bravivio
{
    public class Reward
    {
        public string type;
        public int number;
        public bool received;
    }
}
