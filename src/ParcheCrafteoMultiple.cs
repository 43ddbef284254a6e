using System.Reflection;
using HarmonyLib;

namespace CrafteoPorTandas
{
    /// <summary>
    /// Hace que "Crafteo" y "Cocinar" procesen varios a la vez, usando la cola
    /// múltiple que el juego tiene para el control táctil.
    /// </summary>
    [HarmonyPatch(typeof(InventoryGui), "OnCraftPressed")]
    internal static class ParcheCrafteoMultiple
    {
        /// <summary>
        /// Private field that switches on the multi-craft queue; when it can't be found, the patch
        /// does nothing.
        /// </summary>
        private static readonly FieldInfo CampoMultiTactil =
            AccessTools.Field(typeof(InventoryGui), "m_touchMultiCrafting");

        private static readonly FieldInfo CampoSeleccion =
            AccessTools.Field(typeof(InventoryGui), "m_selectedRecipe");

        // El tipo de la selección no es público; se lee por reflexión.
        private static readonly MethodInfo LeerReceta = CampoSeleccion != null
            ? AccessTools.Method(CampoSeleccion.FieldType, "get_Recipe")
            : null;

        private static readonly MethodInfo LeerItem = CampoSeleccion != null
            ? AccessTools.Method(CampoSeleccion.FieldType, "get_ItemData")
            : null;

        private static void Prefix(InventoryGui __instance, out bool __state)
        {
            // Saves the game's own touch multi-craft flag so the postfix can put it back after the
            // click is handled, also when the prefix returns early.
            __state = CampoMultiTactil != null && (bool)CampoMultiTactil.GetValue(__instance);
            var plugin = CrafteoPorTandasPlugin.Instancia;

            // Sin nada para hacer lo dejamos tal cual. Con uno solo tampoco
            // hace falta tocar la cola multi.
            if (plugin == null || !plugin.Activo || CampoMultiTactil == null)
            {
                return;
            }
            int cantidad = CantidadPosible(__instance, plugin.Cantidad);
            if (cantidad <= 1)
            {
                return;
            }

            CampoMultiTactil.SetValue(__instance, true);
            // The game's multi-craft queue reads this amount, so it must be set along with the
            // flag before the original method runs.
            __instance.m_multiCraftAmount = cantidad;
        }

        /// <summary>
        /// Runs after the original method and writes back the flag as the prefix found it.
        /// </summary>
        private static void Postfix(InventoryGui __instance, bool __state)
        {
            if (CampoMultiTactil != null)
            {
                CampoMultiTactil.SetValue(__instance, __state);
            }
        }

        /// <summary>
        /// Cuántos caben de verdad según los materiales del jugador, como mucho
        /// <paramref name="maximo"/>.
        /// </summary>
        private static int CantidadPosible(InventoryGui gui, int maximo)
        {
            var player = Player.m_localPlayer;
            // Any missing piece falls back to 1, which makes the prefix leave the normal single
            // craft untouched.
            if (player == null || LeerReceta == null || LeerItem == null)
            {
                return 1;
            }
            object seleccion = CampoSeleccion.GetValue(gui);
            if (seleccion == null)
            {
                return 1;
            }
            var receta = LeerReceta.Invoke(seleccion, null) as Recipe;
            if (receta == null)
            {
                return 1;
            }

            // Si hay un objeto seleccionado es una mejora: se hace de uno en uno.
            if (LeerItem.Invoke(seleccion, null) is ItemDrop.ItemData)
            {
                return 1;
            }

            // Busca la mayor cantidad que alcanzan los materiales.
            for (int i = maximo; i > 1; i--)
            {
                if (player.HaveRequirements(receta,
                    discover: false, qualityLevel: 1, amount: i))
                {
                    return i;
                }
            }

            // Con solo 1 disponible hace el de uno, como siempre.
            return 1;
        }
    }
}
