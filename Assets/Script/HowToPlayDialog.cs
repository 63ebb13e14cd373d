/*
 * Adds nothing of its own; all behaviour is inherited from Dialog.
 */
using UnityEngine;

public class HowToPlayDialog : Dialog
{

}
