using System;
using UnityEngine;

// Token: 0x0200007D RID: 125
[Serializable]
public class IAPProductSpec
{
    /// <summary>
    /// Empty strings rather than null let UI and store lookups read these fields without null
    /// checks before the inspector fills them in.
    /// </summary>
    public IAPProductSpec()
    {
        // Spelled ProductTile, not Title; serialized data binds to this exact name, so renaming it
        // drops saved values.
        ProductTile = "";
        ProductDescription = "";
        // The icon is optional; code showing it must handle null.
        ProductIcon = null;
        ProductId = "";
    }

    // Token: 0x040006AE RID: 1710
    public string ProductTile;

    // Token: 0x040006AF RID: 1711
    public string ProductDescription;

    // Token: 0x040006B0 RID: 1712
    public GameObject ProductIcon;

    // Token: 0x040006B1 RID: 1713
    public string ProductId;
} // IAPProductSpec
