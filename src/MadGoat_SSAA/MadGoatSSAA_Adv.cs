using System;
using UnityEngine;
 
namespace MadGoat_SSAA
{
    /// <summary>
    ///  This component is now obsolete and will be removed in future releases. Please use MadGoatSSAA instead
    /// </summary>
    [ObsoleteAttribute("This component is now obsolete and will be removed in future releases. Please use MadGoatSSAA instead")]
    [ExecuteInEditMode]
    public class MadGoatSSAA_Adv : MadGoatSSAA
    {
    }
}
