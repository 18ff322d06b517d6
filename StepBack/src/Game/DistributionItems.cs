/*
 * Builds random item drops. Each helper drops null candidates and rolls the shared temporal random
 * from the global context. CompileToItems can merge the lists they return into one drop list.
 */
using StepBack.Helpers;
using StepBack.WorldEmulator;

namespace StepBack.Game;

public static class DistributionItems
{
    /// <summary>
    /// Concatenates the given lists in argument order and skips null entries. With no arguments it
    /// returns an empty list.
    /// </summary>
    public static List<ItemEntity> CompileToItems(params List<ItemEntity>[] itemlists)
    {
        var result = new List<ItemEntity>();

        foreach (var items in itemlists)
        {
            foreach (var item in items)
                if (item != null)
                    result.Add(item);
        }

        return result;
    }

    /// <summary>
    /// Rolls 0–99 and picks one non-null item when the roll is at most probabilitiesOfOne, so the
    /// chance is probabilitiesOfOne+1 percent: 30 accepts rolls 0..30, which is 31 of 100. The
    /// picked item is added as is, without cloning.
    /// </summary>
    public static List<ItemEntity> MaybeOne(int probabilitiesOfOne, params ItemEntity[] items)
    {
        var random = Globals.Ctx.TemporalRandom;
        
        var list = new List<ItemEntity> ();

        foreach (var item in items)
            if (item != null)
                list.Add(item);
        
        var result = new List<ItemEntity>();
        
        var dice = random.Next(100);

        if (dice <= probabilitiesOfOne)
        {
            result.Add(list.PickOne(random));
        }
        
        return result;
    }

    public static List<ItemEntity> MaybeMany(ItemEntity item) => MaybeMany(new ItemEntity[]{item});
    /// <summary>
    /// One roll sets the drop count: 0–9 gives three picks (10%), 10–34 gives two (25%), 35–89
    /// gives one (55%) and 90–99 gives none (10%). Each pick is a separate PickOne call on the
    /// non-null items.
    /// </summary>
    public static List<ItemEntity> MaybeMany(params ItemEntity[] items)
    {
        var random = Globals.Ctx.TemporalRandom;
        
        var list = new List<ItemEntity> ();

        foreach (var item in items)
            if (item != null)
                list.Add(item);
        
        var result = new List<ItemEntity>();
        
        var dice = random.Next(100);

        if (dice < 10)
        {
            result.Add(list.PickOne(random));
            result.Add(list.PickOne(random));
            result.Add(list.PickOne(random));
        }
        else if (dice >= 10 & dice < 35)
        {
            result.Add(list.PickOne(random));
            result.Add(list.PickOne(random));
        }
        else if (dice >= 35 & dice < 90)
        {
            result.Add(list.PickOne(random));
        }
        else
        {
            //dice is 90 and above, and it doesn't drop.
        }
        
        // Each picked item is replaced by its Clone() result, unlike in MaybeOne.
        var cloneArray = new ItemEntity[result.Count];
        for (int i = 0; i < cloneArray.Length; i++)
        {
            cloneArray[i] = (ItemEntity)result[i].Clone();
        }

        return cloneArray.ToList();
    }
}
