/*
 * Registers a BepInEx plugin that binds an on/off switch and a per-click amount in its config,
 * then applies every Harmony patch in this assembly. Patched code reaches the settings through the
 * static instance and its two getters.
 */
using System.Reflection;
using BepInEx;
using BepInEx.Configuration;
using HarmonyLib;

namespace CrafteoPorTandas
{
    /// <summary>
    /// Craftea y cocina varios al tiempo con un solo clic.
    /// </summary>
    [BepInPlugin(PluginGuid, PluginName, PluginVersion)]
    public class CrafteoPorTandasPlugin : BaseUnityPlugin
    {
        public const string PluginGuid = "velratec.crafteoportandas";
        public const string PluginName = "CrafteoPorTandas";
        public const string PluginVersion = "1.0.0";

        /// <summary>
        /// Assigned in Awake; readers must check for null before that point.
        /// </summary>
        internal static CrafteoPorTandasPlugin Instancia;

        private ConfigEntry<bool> _activo;
        private ConfigEntry<int> _cantidad;

        /// <summary>
        /// Until the entries are bound, this falls back to off and Cantidad falls back to 1.
        /// </summary>
        internal bool Activo { get { return _activo != null && _activo.Value; } }
        internal int Cantidad { get { return _cantidad != null ? _cantidad.Value : 1; } }

        private void Awake()
        {
            Instancia = this;

            _activo = Config.Bind("1 - Crafteo", "CraftearVarios", true,
                "Craftea o cocina varios de golpe en vez de uno por uno. Consume los materiales de todos.");
            _cantidad = Config.Bind("1 - Crafteo", "CantidadPorCrafteo", 5,
                new ConfigDescription(
                    "Cuantos se hacen por clic. Si no te alcanzan los materiales, hace los que puedas.",
                    new AcceptableValueRange<int>(1, 100)));

            // Patching only after both entries are bound lets patched code read the configured
            // values instead of the fallbacks.
            new Harmony(PluginGuid).PatchAll(Assembly.GetExecutingAssembly());

            Logger.LogInfo(PluginName + " " + PluginVersion + " cargado.");
        }
    }
}
