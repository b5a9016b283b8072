/*
 * Bike shop item whose unlock flag is stored under the bike prefix.
 */
using UnityEngine;

public class BikeInfo : ItemInfo
{
    public override string ItemPrefsPrefix()
    {
        return "bike_id_";
    }
}
