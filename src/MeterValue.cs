/*
 * Formats counted values as whole meters and shows a dash for any negative value.
 */
using UnityEngine;

public class MeterValue : CountUpValue
{
    protected override string FormatValueImpl(int value)
    {
        if( value < 0 ) return "-";
        return value.ToString() + "m";
    }
}
