/*
 * Exchanges two variables' values by reference through a temporary copy.
 */
using UnityEngine;

namespace jaltavex
{
    public class Utility
    {
        public static void Swap<T>(ref T p1, ref T p2)
        {
            var tmp = p1;
            p1 = p2;
            p2 = tmp;
        }
    }
}
