using System;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.Comun.Services
{
    /// <summary>
    /// Disposable, so the platform player and its resources must be released when no longer needed.
    /// </summary>
    public interface IAudioPlayer : IDisposable
    {
        /// <summary>
        /// Permite saber la duración total del audio
        /// </summary>
        double Duration { get; }

        /// <summary>
        /// Permite saber la posición actual del audio
        /// </summary>
        double CurrentPosition { get; }

        /// <summary>
        /// Saber si el audio actual está reproduciéndose o no
        /// </summary>
        bool IsPlaying { get; }

        /// <summary>
        /// Saber si el audio actual está cargado y preparado
        /// </summary>
        bool IsPrepared { get; set; }

        /// <summary>
        /// Permite saber si el control de la pista puede ser tratado
        /// </summary>
        bool CanSeek { get; }

        /// <summary>
        /// Cargar un audio
        /// </summary>
        /// <param name="item"></param>
        void Load(IAudible item);

        /// <summary>
        /// Reproducir el audio
        /// </summary>
        void Play();

        /// <summary>
        /// Pausar el audio
        /// </summary>
        void Pause();

        /// <summary>
        /// Saber la posición relativa a la que se ha movido del audio
        /// </summary>
        /// <param name="position"></param>
        void  Seek(double position);

        /// <summary>
        /// Handler en el caso de terminar de preparar el audio
        /// </summary>
        Action OnPreparedAudio { get; set; }

        /// <summary>
        /// Handler de reproducción/ pausa de un audio
        /// </summary>
        Action<Boolean> OnPlayPauseBackgroundTapped { get; set; }
    }
}
