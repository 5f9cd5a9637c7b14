/*
 * Hands out one cached service object per requested type. Get<T> keeps a Facade<T> per type. Each
 * Facade<T> asks the Xamarin.Forms DependencyService for an instance on first use and keeps it
 * until Rebind clears every cache.
 */
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Utils
{
    public static class Facades
    {
        private static readonly IDictionary<System.Type, IFacade<object>> typeToFacades =
            new Dictionary<System.Type, IFacade<object>>();

        public static T Get<T>() where T : class
        {
            if (!typeToFacades.ContainsKey(typeof(T)))
            {
                typeToFacades.Add(typeof(T), new Facade<T>());
            }

            return (T)typeToFacades[typeof(T)].Instance;
        }

        public static void Rebind()
        {
            foreach (var facade in typeToFacades.Select(x => x.Value))
            {
                facade.Rebind();
            }
        }
    }

    /// <summary>
    ///   
    /// Clase genérica en el que nos permite instanciar una clase sin tener que
    /// crearla en un constructor del padre.
    /// </summary>
    public class Facade<T> : IFacade<T> where T : class
    {
        private T instance;

        public T Instance {
            get {
                if (instance == null)
                {
                    // NewInstance asks the service for a fresh object instead of a shared one, so
                    // after Rebind the next read returns a different object.
                    instance = DependencyService.Get<T>(DependencyFetchTarget.NewInstance);
                }

                return instance;
            }
        }

        public void Rebind()
        {
            // Resetting to null makes the next Instance read resolve the service again.
            instance = default(T);
        }
    }
}
