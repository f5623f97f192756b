/*
 * Picks a random reward id from a fixed table, weighting each entry by its chance. GGGiftVO pairs
 * each id with its weight.
 */
using UnityEngine;

public class GGGiftManager
{
    public GGGiftManager()
    {
        
    }

    /// <summary>
    /// The weights sum to 1.0, and an entry with a weight of 0 is never picked.
    /// </summary>
    private static GGGiftVO[] GiftData = new GGGiftVO[]{
        new GGGiftVO( "Dragon_Friend_0_Fragment", 0.05f ),
        new GGGiftVO( "Magic_Coin_1_Root", 0.5f ),
        new GGGiftVO( "Magic_Coin_2_Root", 0.125f ),
        new GGGiftVO( "Magic_Coin_3_Root", 0.05f ),
        new GGGiftVO( "Fruit_Grapes", 0.1f ),
        new GGGiftVO( "Fruit_Raspberry", 0.125f ),
        new GGGiftVO( "Fruit_Banana", 0.05f ),
        new GGGiftVO( "Fruit_Pear", 0f ),
        new GGGiftVO( "Fruit_DragonFruit", 0f ),
        new GGGiftVO( "Fruit_Pineapple", 0f ),
        new GGGiftVO( "Fruit_Watermelon", 0f )
    };       

    /// <summary>
    /// This is a cumulative-weight pick. A randomPoint of 0.6 gives running totals of 0.05, 0.55
    /// and then 0.675, so Magic_Coin_2_Root is returned. If no running total exceeds the point,
    /// null is returned.
    /// </summary>
    public static GGGiftVO GetRandomGift()
    {
        GGGiftVO found = null;
        float total = 0;

        foreach (GGGiftVO element in GiftData) {
            total += element.chance;
        }

        float randomPoint = Random.value * total;

        float runningTotal = 0;

        foreach (GGGiftVO element in GiftData) {
           runningTotal += element.chance; 
         
            if (runningTotal > randomPoint) {
                found = element;
                break;
            }
        }

        return found;
    }
}

public class GGGiftVO
{

    public string rewardId;
    public float chance;

    public GGGiftVO(string rewardId, float chance)
    {
        this.rewardId = rewardId;
        this.chance = chance;
    }

}
