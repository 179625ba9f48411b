/*
 * Declares a screen subclass of BaseScreen that adds no members.
 */
using UnityEngine;

public class BackgroundScreen : BaseScreen 
{
}
