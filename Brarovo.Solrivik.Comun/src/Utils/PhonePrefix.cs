using System.Collections.Generic;
using System.Linq;

namespace Brarovo.Solrivik.Comun.Utils
{
    /// <summary>
    /// Maps internal numeric country codes, stored as strings, to international dialling prefixes
    /// that begin with '+'.
    /// </summary>
    public static class PhonePrefix
    {
        /// <summary>
        /// Prefixes are not unique: "+222" appears under codes "228" and "373", "+381" under "94"
        /// and "98", and "+1" is shared across North American codes. Keys must stay unique or the
        /// initializer throws at type load.
        /// </summary>
        public static readonly IReadOnlyDictionary<string, string> CountryToPrefix = new Dictionary<string, string>()
        {
            {"1", "+33"}, // Francia
            {"2", "+32"}, // Bélgica
            {"3", "+31"}, // Países Bajos
            {"4", "+49"}, // Alemania
            {"5", "+39"}, // Italia
            {"6", "+44"}, // Reino Unido
            {"7", "+353"}, // Irlanda
            {"8", "+45"}, // Dinamarca
            {"9", "+30"}, // Grecia
            {"10", "+351"}, // Portugal
            {"11", "+34"}, // España
            {"18", "+352"}, // Luxemburgo
            {"24", "+354"}, // Islandia
            {"28", "+47"}, // Noruega
            {"30", "+46"}, // Suecia
            {"32", "+358"}, // Finlandia
            {"37", "+423"}, // Liechtenstein
            {"38", "+43"}, // Austria
            {"39", "+41"}, // Suiza
            {"41", "+298"}, // Faroe
            {"43", "+376"}, // Andorra
            {"44", "+350"}, // Gibralta
            {"46", "+356"}, // Malta
            {"47", "+378"}, // San Marino
            {"52", "+90"}, // Turquía
            {"53", "+372"}, // Estonia
            {"54", "+371"}, // Letonia
            {"55", "+370"}, // Lituania
            {"60", "+48"}, // Polonia
            {"61", "+420"}, // República Checa
            {"63", "+421"}, // Eslovaquia
            {"64", "+36"}, // Hungría
            {"66", "+40"}, // Rumanía
            {"68", "+359"}, // Bulgaria
            {"70", "+355"}, // Albania
            {"72", "+380"}, // Ucrania
            {"73", "+375"}, // Bielorrusia
            {"74", "+373"}, // Moldavia
            {"75", "+7"}, // Rusia
            {"76", "+995"}, // Georgia
            {"77", "+374"}, // Armenia
            {"81", "+998"}, // Uzbekistan
            {"91", "+386"}, // Eslovenia
            {"92", "+385"}, // Croacia
            {"93", "+387"}, // Bosnia Herzegovina
            {"94", "+381"}, // Serbia
            {"96", "+389"}, // Macedonia
            {"97", "+382"}, // Montenegro
            {"98", "+381"}, // Serbia y Montenegro
            {"101", "+377"}, // Mónaco
            {"204", "+212"}, // Marruecos
            {"212", "+216"}, // Túnez
            {"216", "+218"}, // Libia
            {"220", "+20"}, // Egipto
            {"224", "+249"}, // Sudán
            {"228", "+222"}, // Mauritania
            {"232", "+223"}, // Malí
            {"240", "+227"}, // Níger
            {"247", "+238"}, // Cabo Verde
            {"248", "+221"}, // Senegal
            {"252", "+220"}, // Gambia
            {"260", "+224"}, // Guinea
            {"264", "+232"}, // Sierra Leona
            {"268", "+231"}, // Liberia
            {"272", "+225"}, // Costa de Marfil
            {"280", "+228"}, // Togo
            {"288", "+234"}, // Nigeria
            {"302", "+237"}, // Camerún
            {"330", "+244"}, // Angola
            {"334", "+251"}, // Etiopía
            {"342", "+252"}, // Somalia
            {"346", "+254"}, // Kenia
            {"350", "+256"}, // Uganda
            {"352", "+255"}, // Tanzania
            {"355", "+248"}, // Seychelles
            {"366", "+258"}, // Mozambique
            {"370", "+261"}, // Madagascar
            {"373", "+222"}, // Mauritania
            {"378", "+260"}, // Zambia
            {"382", "+263"}, // Zimbabue
            {"388", "+27"}, // Sudáfrica
            {"400", "+1"}, // Estados Unidos
            {"406", "+299"}, // Greenland
            {"412", "+52"}, // México
            {"413", "+1441"}, // Bermudas
            {"416", "+502"}, // Guatemala
            {"424", "+504"}, // Honduras
            {"428", "+503"}, // Salvador
            {"432", "+505"}, // Nicaragua
            {"436", "+506"}, // Costa Rica
            {"442", "+507"}, // Panamá
            {"448", "+53"}, // Cuba
            {"452", "+509"}, // Haiti
            {"453", "+1242"}, // Bahamas
            {"458", "+590"}, // Guadalupe
            {"460", "+1767"}, // Dominica
            {"462", "+596"}, // Martinica
            {"464", "+1876"}, // Jamaica
            {"480", "+57"}, // Colombia
            {"484", "+58"}, // Venezuela
            {"500", "+593"}, // Ecuador
            {"504", "+51"}, // Perú
            {"508", "+55"}, // Brasil
            {"516", "+591"}, // Bolivia
            {"520", "+595"}, // Paraguay
            {"524", "+598"}, // Uruguay
            {"528", "+54"}, // Argentina
            {"600", "+357"}, // Chipre
            {"604", "+961"}, // Líbano
            {"608", "+963"}, // Siria
            {"612", "+964"}, // Iraq
            {"616", "+98"}, // Irán
            {"624", "+972"}, // Israel
            {"628", "+962"}, // Jordania
            {"632", "+966"}, // Arabia Saudí
            {"636", "+965"}, // Kuwait
            {"640", "+973"}, // Bahréin
            {"644", "+974"}, // Qatar
            {"647", "+971"}, // Emiratos Árabes Unidos
            {"649", "+968"}, // Omán
            {"660", "+93"}, // Afganistán
            {"662", "+92"}, // Pakistán
            {"664", "+91"}, // India
            {"666", "+880"}, // Bangladesh
            {"669", "+94"}, // Sri Lanka
            {"672", "+977"}, // Nepal
            {"680", "+66"}, // Tailandia
            {"684", "+856"}, // Laos
            {"690", "+84"}, // Vietnam
            {"696", "+855"}, // Camboya
            {"700", "+62"}, // Indonesia
            {"701", "+60"}, // Malasia
            {"706", "+65"}, // Singapur
            {"708", "+63"}, // Filipinas
            {"716", "+976"}, // Mongolia
            {"720", "+86"}, // China
            {"724", "+850"}, // Corea (Rep. Popular Democrática)
            {"728", "+82"}, // Corea (República de Corea)
            {"732", "+81"}, // Japón
            {"736", "+886"}, // China - Tawan
            {"740", "+852"}, // Hong-Kong
            {"743", "+853"}, // China - Macao
            {"795", "+993"}, // Turkmenistan
            {"800", "+61"}, // Australia
            {"804", "+64"}, // Nueva Zelanda
        };

        /// <summary>
        /// Reverse lookup by linear scan. A prefix shared by several codes returns whichever
        /// matching entry enumeration yields first, and dictionary enumeration order is not
        /// guaranteed. An unknown prefix gives null, the default Key of an empty pair.
        /// </summary>
        public static string GetCountryFromPrefix(string prefix)
        {
            // Matching is exact string equality, so "+33" matches but "33" or "0033" does not.
            return CountryToPrefix.FirstOrDefault(x => x.Value == prefix).Key;
        }

        /// <summary>
        /// Scans entries rather than indexing, so an unknown or null code returns null instead of
        /// throwing KeyNotFoundException.
        /// </summary>
        public static string GetPrefixFromCountry(string country)
        {
            return CountryToPrefix.FirstOrDefault(x => x.Key == country).Value;
        }
    }
}
