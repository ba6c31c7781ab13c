/*
 * Exposes UIInputBase as its own component type, adding no members.
 */
using UnityEngine;

public class UIInput : UIInputBase {}
