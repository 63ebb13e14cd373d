/*
 * Empty MonoBehaviour base class that HintBase derives from.
 */
using UnityEngine;

public class SkillBase : MonoBehaviour
{

}
