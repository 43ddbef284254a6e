/*
 * Runs the plugin against the stub game and checks how many torches one craft click yields. Each
 * test goes through Craftear, which starts from a fresh plugin setup and config file. The results
 * are then read back from the local player's item counts and, through reflection, from the private
 * touch-crafting flag.
 */
using System.Reflection;
using CrafteoPorTandas;
using HarmonyLib;
using Xunit;

public class CrafteoPorTandasTests
{
    private const BindingFlags Privado = BindingFlags.NonPublic | BindingFlags.Instance;

    private static int Hechos => Player.m_localPlayer.m_items.GetValueOrDefault("Antorcha");

    private static InventoryGui Craftear(int madera, string ajuste = "", ItemDrop.ItemData mejora = null, bool tactil = false)
    {
        // Removes patches applied under this id by an earlier call, so only this call's Awake is
        // in effect.
        new Harmony(CrafteoPorTandasPlugin.PluginGuid).UnpatchAll(CrafteoPorTandasPlugin.PluginGuid);
        // A new working directory for each call points the relative config path at a file that
        // only this call writes.
        Environment.CurrentDirectory = Directory.CreateTempSubdirectory().FullName;
        Directory.CreateDirectory("BepInEx/config");
        File.WriteAllText("BepInEx/config/" + CrafteoPorTandasPlugin.PluginGuid + ".cfg", "[1 - Crafteo]\n" + ajuste);
        typeof(CrafteoPorTandasPlugin).GetMethod("Awake", Privado).Invoke(new CrafteoPorTandasPlugin(), null);

        Player.m_localPlayer = new Player();
        Player.m_localPlayer.m_items["Madera"] = madera;
        var gui = new InventoryGui();
        gui.SetRecipe(new Recipe { m_item = "Antorcha", m_resources = { ["Madera"] = 1 } }, mejora);
        typeof(InventoryGui).GetField("m_touchMultiCrafting", Privado).SetValue(gui, tactil);
        typeof(InventoryGui).GetMethod("OnCraftPressed", Privado).Invoke(gui, null);
        return gui;
    }

    [Fact]
    public void UnClicHaceCincoYDevuelveLaBandera()
    {
        var gui = Craftear(20);
        Assert.Equal(5, Hechos);
        Assert.Equal(15, Player.m_localPlayer.m_items["Madera"]);
        // The flag is expected back at false after the click.
        Assert.False((bool)typeof(InventoryGui).GetField("m_touchMultiCrafting", Privado).GetValue(gui));
    }

    [Theory]
    [InlineData(2, 2)]
    [InlineData(1, 1)]
    public void HaceLosQueAlcanzanLosMateriales(int madera, int hechos)
    {
        Craftear(madera);
        Assert.Equal(hechos, Hechos);
    }

    [Fact]
    public void UnaMejoraHaceUnaYDejaLaBanderaDelJuego()
    {
        var gui = Craftear(20, mejora: new ItemDrop.ItemData(), tactil: true);
        Assert.Equal(1, Hechos);
        Assert.True((bool)typeof(InventoryGui).GetField("m_touchMultiCrafting", Privado).GetValue(gui));
    }

    [Theory]
    [InlineData("CraftearVarios = false", 1)]
    [InlineData("CantidadPorCrafteo = 3", 3)]
    [InlineData("CantidadPorCrafteo = 500", 100)]
    public void LeeLosAjustesDelArchivo(string ajuste, int hechos)
    {
        Craftear(500, ajuste);
        Assert.Equal(hechos, Hechos);
    }
}
