/*
 * Serializable record describing a purchasable product by title, description, icon object and id;
 * the constructor leaves all three strings blank and the icon null.
 */
using System;
using UnityEngine;

[Serializable]
public class IAPProductSpec
{
    public IAPProductSpec()
    {
        ProductTile = "";
        ProductDescription = "";
        ProductIcon = null;
        ProductId = "";
    }

    public string ProductTile;

    public string ProductDescription;

    public GameObject ProductIcon;

    public string ProductId;
} // IAPProductSpec
