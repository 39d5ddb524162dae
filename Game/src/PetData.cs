/*
 * A plain record describing one pet type and whether the user has it.
 */
using UnityEngine;
using UnityBase.Data;
using System;

public class PetData
{
    public string ID;
    public int Type;
    public string ObjectName;
    public bool FirstSelect;
    public bool LevelUpPresent;
    public string Name;
    public bool IsHave;
}
