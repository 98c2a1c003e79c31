/*
 * Holds the deserialized daily challenge list. After loading, it sets every empty PrizeKey to
 * null, so an empty key and a missing one end up as the same value.
 */
using System.Collections.Generic;
using System;

[Serializable]
public class DailyChallengesJSON : DataJSON
{
    public List<DailyChallenge> entities;

    public override void OnDeserialise()
    {
        // A null list counts as empty, so the loop does not run.
        int num = entities == null ? 0 : entities.Count;
        DailyChallenge item;
        for(int i = 0; i < num; ++i)
        {
            item = entities[i];
            if(string.IsNullOrEmpty(item.PrizeKey))
            {
                item.PrizeKey = null;
            }
        }
    }
}
