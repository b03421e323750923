/*
 * Pairs an attack value before conversion with the value after it.
 */
using UnityEngine;


namespace Data
{
public class MainCharacterAtkConvert
{
	public MainCharacterAtkConvert(){}

	public int attack_before {get;set;}
	public int attack_after	{get;set;}
}


}
