using System;
using System.Threading.Tasks;

namespace Brarovo.Solrivik.Comun.Services
{
    /// <summary>
    /// Checks whether Face ID can be used on the device and runs the user check.
    /// </summary>
    public interface IFaceIdService
    {
        /// <summary>
        /// Permite saber si Face ID se puede utilizar en el móvil
        /// </summary>
        /// <returns></returns>
        bool IsFaceIdAvailable();

        /// <summary>
        /// Comprobar si todo funciona correctamente en la interacción del usuario con Face ID
        /// </summary>
        /// <returns></returns>
        Task<Boolean> CheckFaceIdCredential();

    }
}
