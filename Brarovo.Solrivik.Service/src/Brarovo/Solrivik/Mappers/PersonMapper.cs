/*
 * Maps a people search result into a PersonsSearch carrying the given total and offset, converting
 * each person with the private per-item extension. A null result or null list gives null, and a
 * null person stays as a null entry in its place. For each person, list-valued properties
 * contribute only their first element. Every property except IdEmpleado and IdPais gets an
 * empty-string fallback.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Service.Model.Search;
using System;
using System.Linq;

namespace Brarovo.Solrivik.Mappers
{
    public static class PersonMapper
    {
        public static PersonsSearch FromInetGecoPersons(this PersonsSearchContent personSearchContent, int total, int offset)
        {
            if ((personSearchContent == null) || (personSearchContent.Persons == null))
            {
                return null;
            }


            return new PersonsSearch(total, offset)
            {
                Persons = personSearchContent.Persons.Select(o => o.FromInetGecoPerson()).ToList()
            };
        }

        private static PersonSearch FromInetGecoPerson(this PersonSearchContent personSearchContent)
        {
            if (personSearchContent == null)
            {
                return null;
            }

            // IdEmpleado is copied as-is with no fallback. IdPais is set afterwards, and only when
            // the country id parses.
            PersonSearch person = new PersonSearch
            {
                Alias = personSearchContent?.Alias?.FirstOrDefault() ?? String.Empty,
                IdEmpleado = personSearchContent.EmployeeId,
                NombreCompleto = personSearchContent.NombreCompleto ?? String.Empty,
                Email = personSearchContent?.Mail?.FirstOrDefault() ?? String.Empty,
                CentroTrabajo = personSearchContent?.Center?.FirstOrDefault() ?? String.Empty,
                IdUsuario = personSearchContent.UserId ?? String.Empty,
                UrlFoto = personSearchContent.UserPhoto ?? String.Empty,
                NombreLatino = personSearchContent?.LatinName?.FirstOrDefault() ?? String.Empty,
                NombrePais = personSearchContent?.Country?.FirstOrDefault() ?? String.Empty,
                HoraLocal = personSearchContent?.TimeZone?.FirstOrDefault() ?? String.Empty,
                Departamento = personSearchContent?.DeptBreadcrumb?.FirstOrDefault() ?? String.Empty,
                Centralita = personSearchContent?.Centralita?.FirstOrDefault() ?? String.Empty,
                MovilCorto = personSearchContent?.MovilCorto?.FirstOrDefault() ?? String.Empty,
                MovilLargo = personSearchContent?.MovilLargo?.FirstOrDefault() ?? String.Empty,
                Extension = personSearchContent?.Extension?.FirstOrDefault() ?? String.Empty,
                Freeset = personSearchContent?.Freeset?.FirstOrDefault() ?? String.Empty,
            };

            var countryId = personSearchContent?.CountryId?.FirstOrDefault() ?? String.Empty;

            // Only an exact "0" is skipped before parsing, so "00" still parses to 0 and is
            // assigned. "34" sets IdPais to 34. An empty or non-numeric value fails TryParse and
            // leaves IdPais at its initial value.
            if (countryId != "0" && Int32.TryParse(countryId, out var idPais))
            {
                person.IdPais = idPais;
            }

            // A non-empty Latin name is wrapped in parentheses, so "ABC" becomes "(ABC)". An empty
            // one stays empty, so a bare "()" never appears.
            if (!String.IsNullOrEmpty(person.NombreLatino))
            {
                person.NombreLatino = $"({person.NombreLatino})";
            }

            return person;
        }
    }
}
