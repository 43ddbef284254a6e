// Usage: dotnet run --project example -- <material in inventory> <material per item> [upgrade]
using System.Reflection;
using CrafteoPorTandas;

// Non-public instance members, for calling the private game and plugin methods below.
const BindingFlags Privado = BindingFlags.NonPublic | BindingFlags.Instance;
// Runs the plugin's private Awake by reflection so its setup is in place before any crafting
// happens.
typeof(CrafteoPorTandasPlugin).GetMethod("Awake", Privado).Invoke(new CrafteoPorTandasPlugin(), null);

var player = Player.m_localPlayer = new Player();
// The first argument sets the wood held; int.Parse throws if it is missing or not a number.
player.m_items["Madera"] = int.Parse(args[0]);
var gui = new InventoryGui();
// A third argument of "upgrade" passes an item, so the craft counts as an upgrade.
gui.SetRecipe(new Recipe { m_item = "Antorcha", m_resources = { ["Madera"] = int.Parse(args[1]) } },
    args.Length > 2 && args[2] == "upgrade" ? new ItemDrop.ItemData() : null);
// Presses craft once; the printed line shows what that single click made and used.
typeof(InventoryGui).GetMethod("OnCraftPressed", Privado).Invoke(gui, null);

Console.WriteLine("Antorcha: " + player.m_items.GetValueOrDefault("Antorcha") + ", Madera: " + player.m_items["Madera"]);
