/*
 * Declares an SPEffectBase subclass that adds nothing to the base.
 */
using UnityEngine;
using Data;

public class Fever : SPEffectBase 
{

}
