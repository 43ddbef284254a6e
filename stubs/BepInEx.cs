// Replacement for the BepInEx loader, which no registry here serves: only the members that src/ calls.
using System.Globalization;
using System.Reflection;
using BepInEx.Configuration;
using BepInEx.Logging;

namespace BepInEx
{
    /// <summary>
    /// The Version argument is dropped here; the BepInEx attribute keeps it as a Version property.
    /// </summary>
    public class BepInPlugin : Attribute
    {
        public BepInPlugin(string GUID, string Name, string Version)
        {
            this.GUID = GUID;
            this.Name = Name;
        }

        public string GUID { get; }
        public string Name { get; }
    }

    /// <summary>
    /// A plain class here, whereas in BepInEx it derives from Unity's MonoBehaviour.
    /// </summary>
    public abstract class BaseUnityPlugin
    {
        protected BaseUnityPlugin()
        {
            var info = GetType().GetCustomAttribute<BepInPlugin>();
            Config = new ConfigFile(Path.Combine("BepInEx", "config", info.GUID + ".cfg"));
            Logger = new ManualLogSource(info.Name);
        }

        public ConfigFile Config { get; }
        protected ManualLogSource Logger { get; }
    }
}

namespace BepInEx.Logging
{
    public class ManualLogSource
    {
        private readonly string _nombre;

        public ManualLogSource(string nombre)
        {
            _nombre = nombre;
        }

        public void LogInfo(object data)
        {
            // Prints straight to the console, where BepInEx hands messages to its log listeners.
            Console.WriteLine("[Info: " + _nombre + "] " + data);
        }
    }
}

namespace BepInEx.Configuration
{
    public class ConfigFile
    {
        private readonly string _ruta;
        private readonly Dictionary<string, string> _leidos = new Dictionary<string, string>();
        private readonly List<string> _lineas = new List<string>();
        private string _seccion;

        public ConfigFile(string ruta)
        {
            _ruta = ruta;
            string seccion = "";
            foreach (string crudo in File.Exists(ruta) ? File.ReadAllLines(ruta) : new string[0])
            {
                string linea = crudo.Trim();
                int igual = linea.IndexOf('=');
                if (linea.StartsWith("["))
                {
                    seccion = linea.Trim('[', ']');
                }
                else if (igual > 0 && !linea.StartsWith("#"))
                {
                    _leidos[seccion + "]" + linea.Substring(0, igual).Trim()] = linea.Substring(igual + 1).Trim();
                }
            }
        }

        public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, string description)
        {
            return Bind(section, key, defaultValue, new ConfigDescription(description, null));
        }

        /// <summary>
        /// Binding the same section and key again appends another entry and more file lines here,
        /// where BepInEx returns the entry already bound.
        /// </summary>
        public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, ConfigDescription configDescription)
        {
            object valor = _leidos.TryGetValue(section + "]" + key, out string texto)
                ? Convert.ChangeType(texto, typeof(T), CultureInfo.InvariantCulture)
                : defaultValue;
            if (configDescription.AcceptableValues != null)
            {
                valor = configDescription.AcceptableValues.Clamp(valor);
            }

            if (section != _seccion)
            {
                _lineas.Add("[" + section + "]");
                _seccion = section;
            }
            _lineas.Add("## " + configDescription.Description);
            _lineas.Add(key + " = " + Convert.ToString(valor, CultureInfo.InvariantCulture));
            _lineas.Add("");
            Directory.CreateDirectory(Path.GetDirectoryName(_ruta));
            File.WriteAllLines(_ruta, _lineas);
            return new ConfigEntry<T> { Value = (T)valor };
        }
    }

    public class ConfigEntry<T>
    {
        /// <summary>
        /// The setter is internal here but public in BepInEx.
        /// </summary>
        public T Value { get; internal set; }
    }

    public class ConfigDescription
    {
        public ConfigDescription(string description, AcceptableValueBase acceptableValues)
        {
            Description = description;
            AcceptableValues = acceptableValues;
        }

        public string Description { get; }
        public AcceptableValueBase AcceptableValues { get; }
    }

    public abstract class AcceptableValueBase
    {
        public abstract object Clamp(object value);
    }

    public class AcceptableValueRange<T> : AcceptableValueBase where T : IComparable
    {
        private readonly T _min;
        private readonly T _max;

        public AcceptableValueRange(T minValue, T maxValue)
        {
            _min = minValue;
            _max = maxValue;
        }

        public override object Clamp(object value)
        {
            var valor = (T)value;
            return valor.CompareTo(_min) < 0 ? _min : valor.CompareTo(_max) > 0 ? _max : valor;
        }
    }
}
