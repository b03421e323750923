/*
 * Count-up number that shows values with digit-group separators, for example 1234567 as 1,234,567.
 */
using UnityEngine;

public class ScoreValue : CountUpValue
{
    protected override string FormatValueImpl(int value)
    {
        return value.ToString("#,0");
    }
}
