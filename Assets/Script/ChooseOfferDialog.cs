/*
 * Declares no members, so it behaves exactly as the base Dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChooseOfferDialog : Dialog {

}
