// Stand-in for Unity Localization (the package), not the package: locales and string tables come from the project's
// plain CSV file Localization/Textos.csv (header "Key,<locale>,<locale>...", no commas inside a text; the table is named after the file), read
// next to the built assemblies. Written from the package's public docs.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.Localization.Settings;

namespace UnityEngine.Localization
{
    public class Locale : Object
    {
        // The identifier code, such as "pt-BR" or "en"; it is also the locale's name.
        internal readonly string codigo;

        internal Locale(string codigo)
        {
            this.codigo = codigo;
            name = codigo;
        }
    }

    [Serializable]
    public class LocalizedString
    {
        // Stand-in for TableReference / TableEntryReference.
        public string tabela;
        public string chave;

        [NonSerialized] internal List<ChangeHandler> tratadores = new List<ChangeHandler>();

        public delegate void ChangeHandler(string value);

        public LocalizedString() { }

        public LocalizedString(string tabela, string chave)
        {
            this.tabela = tabela;
            this.chave = chave;
        }

        public void RegisterChangeHandler(ChangeHandler handler)
        {
            tratadores.Add(handler);
            LocalizationSettings.Registrar(this);
            handler(LocalizationSettings.Texto(tabela, chave, LocalizationSettings.SelectedLocale));
        }

        public void ClearChangeHandler()
        {
            tratadores.Clear();
            LocalizationSettings.Remover(this);
        }

        // Calls this string's handlers with its text in the given locale.
        internal void Avisar(Locale locale)
        {
            string texto = LocalizationSettings.Texto(tabela, chave, locale);
            foreach (ChangeHandler tratador in tratadores.ToArray())
            {
                tratador(texto);
            }
        }
    }
}

namespace UnityEngine.Localization.Settings
{
    public interface ILocalesProvider
    {
        List<Locale> Locales { get; }
    }

    public class LocalizationSettings
    {
        private class Locais : ILocalesProvider
        {
            public List<Locale> Locales { get; } = new List<Locale>();
        }

        private const string Arquivo = "Textos";

        private static bool carregado;
        private static Locais locais = new Locais();
        // Key -> one text per locale, in the header's column order.
        private static Dictionary<string, string[]> entradas = new Dictionary<string, string[]>();
        private static Locale selecionado;
        // Strings that have change handlers, in registration order.
        private static readonly List<LocalizedString> registrados = new List<LocalizedString>();
        private static readonly object operacao = new object();

        // Yielded by a coroutine, it waits one frame; the tables are loaded by then.
        public static object InitializationOperation
        {
            get
            {
                Carregar();
                return operacao;
            }
        }

        public static ILocalesProvider AvailableLocales
        {
            get
            {
                Carregar();
                return locais;
            }
        }

        public static Locale SelectedLocale
        {
            get
            {
                Carregar();
                return selecionado;
            }
            set
            {
                Carregar();
                if (value == selecionado)
                {
                    return;
                }
                selecionado = value;
                foreach (LocalizedString s in registrados.ToArray())
                {
                    s.Avisar(selecionado);
                }
            }
        }

        // Empties the handlers and reloads the table on next use, which selects its first locale again.
        internal static void Reiniciar()
        {
            registrados.Clear();
            carregado = false;
        }

        internal static void Registrar(LocalizedString s)
        {
            if (!registrados.Contains(s))
            {
                registrados.Add(s);
            }
        }

        internal static void Remover(LocalizedString s)
        {
            registrados.Remove(s);
        }

        internal static string Texto(string tabela, string chave, Locale locale)
        {
            Carregar();
            if (tabela != Arquivo)
            {
                Console.WriteLine($"Localization: no table '{tabela}' (entry '{chave}').");
                return "";
            }
            int coluna = locale == null ? -1 : locais.Locales.IndexOf(locale);
            if (chave == null || !entradas.TryGetValue(chave, out string[] textos) || coluna < 0 || coluna >= textos.Length)
            {
                Console.WriteLine($"Localization: no entry '{chave}' in table '{tabela}' for locale '{locale?.codigo}'.");
                return "";
            }
            return textos[coluna];
        }

        private static void Carregar()
        {
            if (carregado)
            {
                return;
            }
            carregado = true;
            locais = new Locais();
            entradas = new Dictionary<string, string[]>();
            selecionado = null;

            string caminho = Path.Combine(AppContext.BaseDirectory, "Localization", Arquivo + ".csv");
            if (!File.Exists(caminho))
            {
                Console.WriteLine("Localization: string table not found: " + caminho);
                return;
            }
            string[] linhas = File.ReadAllLines(caminho);
            if (linhas.Length == 0)
            {
                return;
            }
            string[] cabecalho = linhas[0].Split(',');
            for (int c = 1; c < cabecalho.Length; c++)
            {
                locais.Locales.Add(new Locale(cabecalho[c].Trim()));
            }
            for (int l = 1; l < linhas.Length; l++)
            {
                if (linhas[l].Trim().Length == 0)
                {
                    continue;
                }
                string[] campos = linhas[l].Split(',');
                entradas[campos[0]] = campos[1..];
            }
            if (locais.Locales.Count > 0)
            {
                selecionado = locais.Locales[0];
            }
        }
    }
}
