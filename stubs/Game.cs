// Plain stand-in for the game (an engine program, not rebuilt): just the types and members that src/ touches,
// and just enough crafting to see a click's result. Item counts are plain name-to-count data.
public class Recipe
{
    public string m_item;
    public Dictionary<string, int> m_resources = new Dictionary<string, int>();
}

public class ItemDrop
{
    public class ItemData
    {
    }
}

public class Player
{
    public static Player m_localPlayer;

    public Dictionary<string, int> m_items = new Dictionary<string, int>();

    public bool HaveRequirements(Recipe recipe, bool discover, int qualityLevel, int amount)
    {
        return recipe.m_resources.All(r => m_items.GetValueOrDefault(r.Key) >= r.Value * amount);
    }
}

public class InventoryGui
{
    public int m_multiCraftAmount = 5;
    private bool m_touchMultiCrafting;
    private Seleccion m_selectedRecipe;

    private record Seleccion(Recipe Recipe, ItemDrop.ItemData ItemData);

    public void SetRecipe(Recipe recipe, ItemDrop.ItemData item)
    {
        m_selectedRecipe = new Seleccion(recipe, item);
    }

    private void OnCraftPressed()
    {
        var player = Player.m_localPlayer;
        var recipe = m_selectedRecipe.Recipe;
        int amount = m_touchMultiCrafting && m_selectedRecipe.ItemData == null ? m_multiCraftAmount : 1;
        if (!player.HaveRequirements(recipe, false, 1, amount))
        {
            return;
        }
        foreach (var r in recipe.m_resources)
        {
            player.m_items[r.Key] -= r.Value * amount;
        }
        player.m_items[recipe.m_item] = player.m_items.GetValueOrDefault(recipe.m_item) + amount;
    }
}
