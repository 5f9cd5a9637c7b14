/*
 * Maps a store search result into a StoresSearch holding the given total and offset, converting
 * each store with the private per-item extension. A null result or null list gives null, and a
 * null store becomes a null entry at the same position. Each store takes the first element of its
 * list-valued properties. Text falls back to an empty string and the three section flags fall back
 * to false.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Service.Model;
using System;
using System.Linq;

namespace Brarovo.Solrivik.Mappers
{
    public static class StoresMapper
    {
        public static StoresSearch FromInetGecoStores(this StoresSearchContent storesSearchContent, int total, int offset)
        {
            if ((storesSearchContent == null) || (storesSearchContent.Stores == null))
            {
                return null;
            }

            return new StoresSearch(total, offset)
            {
                Stores = storesSearchContent.Stores.Select(o => o.FromInetGecoStore()).ToList()
            };
        }

        private static StoreSearch FromInetGecoStore(this StoreSearchContent storeSearchContent)
        {
            if (storeSearchContent == null)
            {
                return null;
            }

            // For each section flag, a null list, an empty list and a false first element all give
            // false, so an explicit false reads the same as missing data. Contenido, IconoCadena
            // and CodigoTienda are taken whole rather than from a list, with an empty-string
            // fallback.
            StoreSearch storeSearch = new StoreSearch
            {
                Grupo = storeSearchContent?.FranchiseGroupName?.FirstOrDefault() ?? String.Empty,
                CentroComercial = storeSearchContent?.Mall?.FirstOrDefault() ?? String.Empty,
                Cadena = storeSearchContent?.FranchiseName?.FirstOrDefault() ?? String.Empty,
                Abreviado = storeSearchContent?.Abbreviated?.FirstOrDefault() ?? String.Empty,
                Calle = storeSearchContent?.Street?.FirstOrDefault() ?? String.Empty,
                NumeroCalle = storeSearchContent?.NumeroCalle?.FirstOrDefault() ?? String.Empty,
                CodigoPostal = storeSearchContent?.PostalCode?.FirstOrDefault() ?? String.Empty,
                Contenido = storeSearchContent.Content ?? String.Empty,
                Poblacion = storeSearchContent?.Poblacion?.FirstOrDefault() ?? String.Empty,
                Telefono = storeSearchContent?.Phone?.FirstOrDefault() ?? String.Empty,
                Pais = storeSearchContent?.CountryName?.FirstOrDefault() ?? String.Empty,
                Region = storeSearchContent?.Region?.FirstOrDefault() ?? String.Empty,
                IconoCadena = storeSearchContent.IconoCadena ?? String.Empty,
                CodigoTienda = storeSearchContent.CodigoTienda ?? String.Empty,
                SeccionCaballero = storeSearchContent?.SeccionCaballero?.FirstOrDefault() ?? false,
                SeccionSenora = storeSearchContent?.SeccionSenora?.FirstOrDefault() ?? false,
                SeccionNino = storeSearchContent?.SeccionNino?.FirstOrDefault() ?? false,
            };



            return storeSearch;
        }
    }
}
