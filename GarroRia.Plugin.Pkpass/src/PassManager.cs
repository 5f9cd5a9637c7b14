/*
 * Imports, validates, stores and refreshes wallet passes packaged as signed zip archives, and
 * keeps their server registration in step. An incoming stream is unpacked into a new folder and
 * checked against its manifest hashes and its CMS signature, then pass.json is parsed into a
 * Db.Pass. That pass is inserted or merged into the local database, and registration with the pass
 * web service runs afterwards. Update checks download newer versions, turn field differences into
 * change messages, and merge them into the stored rows. Each save, update or deletion raises
 * OnPassUpdated with the affected serial number.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using GarroRia.Plugin.Pkpass.Extensions;
using GarroRia.Plugin.Pkpass.Helpers;
using GarroRia.Plugin.Pkpass.Model;
using GarroRia.Plugin.Pkpass.Model.Db;
using GarroRia.Plugin.Pkpass.Resources;
using GarroRia.Plugin.Pkpass.Services;
using Newtonsoft.Json;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.Crypto.Digests;
using Org.BouncyCastle.X509.Store;
using SharpCompress.Archives.Zip;
using SharpCompress.Common.Zip;
using Db = GarroRia.Plugin.Pkpass.Model.Db;

namespace GarroRia.Plugin.Pkpass
{
    /// <summary>
    /// All state lives in the database, the pass folders and Configuration. The only static field
    /// that changes is the OnPassUpdated subscriber list, so every method can be called without
    /// setup beyond Configuration.
    /// </summary>
    public static class PassManager
    {
        #region Constantes
        /// <summary>
        /// Names of the files inside an unpacked pass folder: manifest.json maps relative paths to
        /// SHA-1 hashes, signature is a detached CMS signature over the manifest bytes, pass.json
        /// holds the pass content, and pass.strings files hold per-locale text.
        /// </summary>
        private const string Manifest = "manifest.json";
        private const string Signature = "signature";
        private const string Pass = "pass.json";
        private const string PassStrings = "pass.strings";
        /// <summary>
        /// Image suffixes ordered from highest density down to no suffix; SetResolution starts at
        /// Configuration.Resolution and walks down this list.
        /// </summary>
        private static readonly string[] resolutions = { "@3x", "@2x", string.Empty };
        #endregion
        #region Events
        /// <summary>
        /// Raised once per affected serial number with a fresh object as sender; nothing happens
        /// when there are no subscribers.
        /// </summary>
        public static event EventHandler<string> OnPassUpdated;
        #endregion

        #region Public Members
        /// <summary>
        /// Returns the serial number of the parsed pass, or null when parsing never produced one.
        /// The returned string does not tell success from failure; the success or failure text is
        /// only logged.
        /// </summary>
        public static string SaveAndRegister(Stream stream)
        {
            Logger.Current.Info(nameof(PassManager),nameof(SaveAndRegister)+" Start");

            var passBookData = new PassBookData(Configuration.DataBasePath);
            Db.Pass passBook;
            // The whole validation chain runs here; on failure no database write, notification or
            // registration happens.
            var resultOk = TryGetPassBook(stream, out passBook);

            string result;
            if (resultOk)
            {
                // A pass with no web service URL cannot be registered or updated, so it is marked
                // NoUpdate, and EnsureRegisterAsync later filters it out.
                if (string.IsNullOrWhiteSpace(passBook.PassBook.WebServiceURL))
                {
                    passBook.PassStatusId = (int)PassStatus.NoUpdate;
                }

                // Looks the pass up by serial number. If a row already exists, its fields and
                // folder are overwritten by the new version instead of inserting a duplicate.
                var found = passBookData.Find2(new List<string> { passBook.SerialNumber });

                if (found.Count > 0)
                {
                    result = AppResources.PassDetail_UpdateOk;
                    // Only the first match is merged; Update also deletes the folder that row
                    // pointed to before.
                    Update(found.First(), passBook);
                }
                else
                {
                    result = AppResources.PassList_Ok;
                    // ReSharper disable once UnusedVariable
                    var t = passBookData.Insert(passBook).Result;
                }

                // Listeners hear about the change before registration finishes, so the status they
                // read may still be the pre-registration one.
                NotifyChanges(passBook.SerialNumber);

                var passList = new List<Db.Pass> { passBook };

                // Registration runs in the background with the newly parsed object, not with the
                // stored row that Update changed.
                Utils.RunHandledAsync(()=> EnsureRegisterAsync(passList));
            }
            else
            {
                result = AppResources.PassList_Ko;
            }

            Logger.Current.Info(nameof(PassManager), "SaveAndRegisterAsync End {0} ", result);

            //devuelve el serialnumber para poder hacer la busqueda dependiento de lo que quiera saer el integrador.
            return passBook?.SerialNumber;
        }           
        /// <summary>
        /// Chooses which passes to register in one of three ways. With force, it takes every stored
        /// pass except NoUpdate. With a null or empty list, it takes stored passes that are Pending
        /// or RegisterError. Otherwise it uses the given list without its NoUpdate entries. Being
        /// async void, callers cannot await it; the outer catch keeps failures from escaping.
        /// </summary>
        public static async void EnsureRegisterAsync(List<Db.Pass> passToUpdate, bool force = false)
        {
            Logger.Current.Info(nameof(EnsureRegisterAsync), "Start");
            try
            {
                //obtenmos registros  de la base de datos qeu se  pueden registar y no tienen.
                var localDatabase = new LocalDatabase(Configuration.DataBasePath);

                const int noUpdates = (int)PassStatus.NoUpdate;
                const int registerError = (int)PassStatus.RegisterError;

                if (force)
                {
                    //force con todos 
                    passToUpdate = await localDatabase.Select<Db.Pass>(i => i.PassStatusId != noUpdates).ConfigureAwait(false);
                }
                else if (passToUpdate == null || passToUpdate.Count == 0)
                {
                    passToUpdate =
                        await localDatabase.Select<Db.Pass>(i => i.PassStatusId == (int)PassStatus.Pending ||
                                                                i.PassStatusId == registerError)
                                            .ConfigureAwait(false);
                }
                else
                {
                    //leemos los que no  necesitan ser registrados con los ids existentens y segui con otros
                    passToUpdate = passToUpdate.Where(i => i.PassStatusId != noUpdates).ToList();
                }

                // Each pass is handled on its own: a failed registration marks only that pass
                // RegisterError, and the loop goes on with the rest.
                foreach (var pass in passToUpdate)
                {
                    // Registration needs the parsed pass.json for its web service details, so it
                    // is loaded from the folder if the row has none.
                    EnsurePassBook(pass);
                    var passBookItem = new PassBookRest(pass.PassBook, Configuration.DeviceId);

                    try
                    {
                        passBookItem.Register(Configuration.PushToken);
                        pass.PassStatusId = (int)PassStatus.Registered;
                        Logger.Current.Info(nameof(EnsureRegisterAsync), "PassBook " + pass.SerialNumber + " registered");
                    }
                    catch (Exception ex)
                    {
                        Logger.Current.Error(nameof(EnsureRegisterAsync), ex);
                        pass.PassStatusId = (int)PassStatus.RegisterError;
                    }
                    finally
                    {
                        // The status is saved in finally so both Registered and RegisterError
                        // reach the database; an error here escapes to the outer catch and stops
                        // the remaining passes.
                        await localDatabase.Update(pass).ConfigureAwait(false);
                    }
                }

                Logger.Current.Info(nameof(EnsureRegisterAsync), "End");
            }
            catch (Exception ex)
            {
                Logger.Current.Error(nameof(EnsureRegisterAsync), ex);
            }
        }
        /// <summary>
        /// Checks one pass for server updates and merges them. NoUpdate passes are skipped.
        /// Listeners are told only when at least one update was merged, because GetChangeMessages
        /// never returns an empty list. Exceptions are logged, not rethrown.
        /// </summary>
        public static async Task CheckUpdatesAndSave(Db.Pass passBook)
        {
            //comprueba si  hay  actualizaciones
            Logger.Current.Info("PassManager.CheckUpdatesAndSave", "passBook {0} passStatus {1}", passBook.SerialNumber, passBook.PassStatusId);
            try
            {
                if (passBook.PassStatusId != (int)PassStatus.NoUpdate)
                {
                    var messages = (await CheckUpdatesAndSaveInternal(passBook)
                                          .ConfigureAwait(false))
                                          .Distinct()
                                          .ToList();

                    if (messages.Count > 0)
                    {
                        NotifyChanges(passBook.SerialNumber);
                    }
                }
                Logger.Current.Info("PassManager.CheckUpdatesAndSave", "passBook {0} end", passBook.SerialNumber);
            }  
            catch (Exception ex)
            {
                Logger.Current.Error(nameof(CheckUpdatesAndSave), ex);
            }
        }
        /// <summary>
        /// Runs the update check for every pass that passBookData.Find returns for the NoUpdate
        /// status value. Each pass is re-read with Find(pass) and the last match is used. When any
        /// update was merged, listeners are notified for every pass in the first list, not only the
        /// changed ones.
        /// </summary>
        public static async void CheckAllUpdatesAndSave()
        {
            var messages = new List<string>();
            var passBookData = new PassBookData(Configuration.DataBasePath);
            var passes = await passBookData.Find((int)PassStatus.NoUpdate).ConfigureAwait(false);

            Logger.Current.Info(nameof(PassManager), passes.Aggregate(string.Empty, (s, c) => s + c.SerialNumber + " ;").TrimEnd(';'));

            foreach (var pass in passes)
            {
                var storedPass = (await passBookData.Find(pass).ConfigureAwait(false)).LastOrDefault();
                if (storedPass != null)
                {
                    //combina los  mensajes recibidos anteriormente.
                    messages.AddRange(await CheckUpdatesAndSaveInternal(storedPass).ConfigureAwait(false));
                }
            }

            messages = messages.Distinct().ToList();

            if (messages.Count > 0)
            {
                NotifyChanges(passes.Select(i => i.SerialNumber).ToList());
            }
        }

        /// <summary>
        /// Deletes every stored row matching the given pass. For each row, the database delete and
        /// the server unregistration run at the same time. An unregistration failure is logged and
        /// the delete still completes before the serial number is announced.
        /// </summary>
        public static async void Delete(Db.Pass pass)
        {
            //delete  necesita el serial number o el passTypeId
            var passBookData = new PassBookData(Configuration.DataBasePath);
            var passes = await passBookData.Find(pass).ConfigureAwait(false);

            foreach (var bdPass in passes)
            {
                // Unregistration needs the web service details from pass.json, so they are loaded
                // before the folder may disappear.
                EnsurePassBook(bdPass);

                var task = passBookData.Delete(bdPass);
                try
                {
                    var passBookItem = new PassBookRest(bdPass.PassBook, Configuration.DeviceId);
                    await passBookItem.UnregisterAsync().ConfigureAwait(false);
                }
                catch (Exception ex)
                {
                    Logger.Current.Error("Delete error", ex);
                }

                await task;

                NotifyChanges(bdPass.SerialNumber);
            }
        }
        /// <summary>
        /// Loads pass.json lazily from the pass folder in its stored locale. On failure the error
        /// is logged and PassBook stays null, so callers that dereference it afterwards can still
        /// throw.
        /// </summary>
        public static void EnsurePassBook(Db.Pass pass)
        {
            if (pass.PassBook == null)
            {
                try
                {
                    pass.PassBook = GetPassBookLocalized(pass.Folder, pass.CurrentLocale);
                }
                catch (Exception ex)
                {
                    Logger.Current.Error(nameof(EnsurePassBook), ex);
                }
            }
        }
        public static void EnsurePassBooks(IEnumerable<Db.Pass> passes)
        {
            foreach (var pass in passes)
            {
                EnsurePassBook(pass);
            }
        }
        /// <summary>
        /// Copies new values into the original pass's barcode message and field values and labels,
        /// and returns the change messages this produces. If none are produced it returns the
        /// generic update-ok text, so the result is never empty. Both passes must already have
        /// PassBook loaded.
        /// </summary>
        public static List<string> GetChangeMessages(Db.Pass original, Db.Pass newPass)
        {
            //mensajes de manera dinamica usando mensajes de cambio
            if (original.PassBook.Barcode != null && newPass.PassBook.Barcode != null)
            {
                original.PassBook.Barcode.Message = newPass.PassBook.Barcode.Message;
            }

            // The five field groups are listed in the same order for both passes so Zip pairs each
            // group with its counterpart.
            var originalFieldLists = new[] { original.PassBook.Keys.AuxiliaryFields, original.PassBook.Keys.BackFields, original.PassBook.Keys.HeaderFields, original.PassBook.Keys.PrimaryFields, original.PassBook.Keys.SecondaryFields, };
            var newFieldLists = new[] { newPass.PassBook.Keys.AuxiliaryFields, newPass.PassBook.Keys.BackFields, newPass.PassBook.Keys.HeaderFields, newPass.PassBook.Keys.PrimaryFields, newPass.PassBook.Keys.SecondaryFields, };

            // Applies one field update when the keys match, and returns a message only when the
            // value really changed and the new field has a change message. Example: a change
            // message of "Gate %@" and a new value "B12" yield "Gate B12".
            Func<DictionaryKey, DictionaryKey, string> update = (originalKey, newKey) =>
            {
                if (originalKey != null && newKey != null && originalKey.Key == newKey.Key)
                {
                    var changed = originalKey.Value != newKey.Value;
                    originalKey.Value = newKey.Value;
                    originalKey.Label = newKey.Label;

                    if (changed && !string.IsNullOrEmpty(newKey.ChangeMessage))
                    {
                        return newKey.ChangeMessage.Replace("%@", newKey.Value);
                    }
                }

                return null;
            };

            var result =
                originalFieldLists
                    .Zip(newFieldLists, (originalKeys, newKeys) =>
                    {
                        var messages = new List<string>();

                        // With equal counts the fields are paired by position, so a field whose
                        // key differs at the same position is left unchanged. With different
                        // counts each new field is matched to the original field that has the same
                        // key.
                        if (originalKeys.Count == newKeys.Count)
                        {
                            messages.AddRange(originalKeys.Zip(newKeys, (originalKey, newKey) => update(originalKey, newKey)));
                        }
                        else //en caso de di siguiente al anterior
                        {
                            // This null is dropped by the final filter along with every other null
                            // or empty message.
                            messages.Add(null);

                            foreach (var newKey in newKeys)
                            {
                                var originalKey = originalKeys.FirstOrDefault(ii => ii.Key == newKey.Key);

                                messages.Add(update(originalKey, newKey));
                            }
                        }

                        return messages;
                    }).SelectMany(i => i)
                        .Where(i => !string.IsNullOrEmpty(i)).ToList();

            if (result.Count == 0)
            {
                result.Add(AppResources.PassDetail_UpdateOk);
            }

            return result;
        }
        /// <summary>
        /// Reloads a pass's text when the UI language changes. Locales are reordered so entries
        /// starting with the current two-letter language come first; OrderBy is stable, so the
        /// others keep their order. Example: with "es", ["en.lproj/pass.strings",
        /// "es.lproj/pass.strings"] becomes es first. A pass is reparsed only when the joined order
        /// differs from its stored LocalesString. Each pass has its own try, so one failure does
        /// not stop the rest.
        /// </summary>
        public static void EnsureNewLocales(List<Db.Pass> passBooks)
        {
            var currentCulture = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;

            foreach (var passBook in passBooks)
            {
                try
                {
                    bool needsUpdate = false;
                    var needsOrder = passBook.Locales.OrderBy(i => !i.StartsWith(currentCulture)).ToList();

                    if (needsOrder.Count > 0)
                    {
                        var currentPath = needsOrder.Aggregate((c, i) => c + i + "|");

                        if (passBook.LocalesString != currentPath)
                        {
                            Db.Pass newPass;
                            // Reparses from the existing folder using the image paths already
                            // known for the pass, because the manifest is not checked again here.
                            if (TryGetPassBook(passBook.Folder, passBook.Locales, GetExistImagePaths(passBook), out newPass))
                            {
                                Update(passBook, newPass);
                                needsUpdate = true;
                            }
                        }
                    }

                    if (needsUpdate)
                    {
                        Logger.Current.Info("PassManager.NeedsNewLocales", "Locale updated " + currentCulture + " " + passBook.SerialNumber);
                    }
                    else
                    {
                        Logger.Current.Info("PassManager.NeedsNewLocales", "Locale skip " + currentCulture + " " + passBook.SerialNumber);
                    }
                }
                catch (Exception ex)
                {
                    Logger.Current.Error("PassManager.NeedsNewLocales", ex);
                }
            }
        }
        /// <summary>
        /// Returns every stored pass as FindOrCreate supplies them, without loading their
        /// pass.json.
        /// </summary>
        public static async Task<List<Db.Pass>> GetPasesAsync()
        {
            var passBookData = new PassBookData(Configuration.DataBasePath);
            return await passBookData.FindOrCreate().ConfigureAwait(false);
        }
        /// <summary>
        /// First throws InvalidOperationException when no stored pass has this serial number; the
        /// match found gets its pass.json loaded before it is returned.
        /// </summary>
        public static async Task<Db.Pass> GetPassAsync(string serialNumber)
        {
            var passBookData = new PassBookData(Configuration.DataBasePath);
            var passBook = (await passBookData.FindOrCreate()
                                        .ConfigureAwait(false))
                         .First(it => it.SerialNumber == serialNumber);

            EnsurePassBook(passBook);
            return passBook;
        }
        /// <summary>
        /// The checks run in a fixed order: Generic, EventTicket, BoardingPass, Coupon, StoreCard.
        /// The first section whose IsEmpty is true decides the type, and None is returned when no
        /// section matches.
        /// </summary>
        public static PassType GetPassType(Model.PassBook passBook)
        {
            if (passBook.Generic.IsEmpty)
            {
                return PassType.Generic;
            }

            if (passBook.EventTicket.IsEmpty)
            {
                return PassType.EventTicket;
            }

            if (passBook.BoardingPass.IsEmpty)
            {
                return PassType.BoardingPass;
            }

            if (passBook.Coupon.IsEmpty)
            {
                return PassType.Coupon;
            }

            if (passBook.StoreCard.IsEmpty)
            {
                return PassType.StoreCard;
            }

            return PassType.None;
        }
        #endregion

        #region Private Members
        /// <summary>
        /// Each step in the &amp;&amp; chain runs only if the one before it succeeded, and each
        /// feeds the next: extraction gives the folder and locale files, the manifest check gives
        /// the image list, and the signature gives the certificate values for the final checks.
        /// passBook can already be set when only the final validation fails, so callers must use
        /// the return value rather than a null check.
        /// </summary>
        private static bool TryGetPassBook(Stream stream, out Db.Pass passBook)
        {
            var result = false;
            passBook = null;

            Logger.Current.Info("PassManager.TryGetPassBook", "Start");
            try
            {
                //función principal para devolver el pás extraerlo y vlaidarlo
                List<string> imagePaths;
                List<string> locales;
                string passTypeId;
                string tempFolder;
                string organizationUnit;

                result = TryExtractToTempFile(Configuration.PkpassFolderPath, stream, out tempFolder, out locales)
                              && CheckManifest(tempFolder, out imagePaths)
                              && CheckSignature(tempFolder, out passTypeId, out organizationUnit)
                              && TryGetPassBook(tempFolder, locales, imagePaths, out passBook)
                              && CheackLastValidations(passBook, passTypeId, organizationUnit);
            }
            catch (Exception ex)
            {
                Logger.Current.Error("PassManager.TryGetPassBook", ex);
            }

            Logger.Current.Info("PassManager.TryGetPassBook", "End {0}", result);
            return result;
        }
        /// <summary>
        /// Asks the server which serial numbers changed since the pass's Tag. Each one is
        /// downloaded and put through the full stream validation. Valid versions get the list's
        /// LastUpdated as their new Tag, which is the point from which the next check starts. A
        /// failure on one serial number is logged and skipped, and a null list gives an empty
        /// result.
        /// </summary>
        private static List<Db.Pass> GetUpdates(Db.Pass passBook)
        {
            //obtiene la lista de lo que se han actualizado
            var result = new List<Db.Pass>();

            EnsurePassBook(passBook);
            var passBookItem = new PassBookRest(passBook.PassBook, Configuration.DeviceId);
            var passBookList = passBookItem.GetSerialNumbers(passBook.Tag);

            if (passBookList != null)
            {
                foreach (var serialNumber in passBookList.SerialNumbers)
                {
                    try
                    {
                        var response = passBookItem.GetLatestVersion(serialNumber);

                        Db.Pass newPassBook;

                        if (TryGetPassBook(response, out newPassBook))
                        {
                            newPassBook.Tag = passBookList.LastUpdated;
                            result.Add(newPassBook);
                        }                                                                                                                       
                    }
                    catch (Exception ex)
                    {
                        Logger.Current.Error(nameof(PassManager), ex);
                    }
                }
            }
            Logger.Current.Info(nameof(PassManager), "GetUpdates found ({0}) for pass {1}", passBook.SerialNumber, result.Count);
            return result;
        }        
        private static void NotifyChanges(List<string> serialNumbers)
        {
            foreach (var serialNumber in serialNumbers)
            {
                OnPassUpdated?.Invoke(new object(), serialNumber);
            }
        }
        private static void NotifyChanges(string serialNumber)
        {
            NotifyChanges(new List<string>(){serialNumber});
        }
        /// <summary>
        /// When the server returns one update for this same serial number, this pass is the only
        /// original. Otherwise the originals are looked up by the updates' serial numbers. Updates
        /// with no stored original are dropped from the merge and unregistered in the background
        /// without being awaited.
        /// </summary>
        private static async Task<List<string>> CheckUpdatesAndSaveInternal(Db.Pass passBook)
        {
            //comprueba las actualizaciones.
            List<Db.Pass> originals;
            var updates = GetUpdates(passBook);

            if (updates.Count > 1 || updates.Any(i => i.SerialNumber != passBook.SerialNumber))
            {
                //por si en el update viene con varios en este caso con el passTypeIdentifier
                var passBookData = new PassBookData(Configuration.DataBasePath);
                var serials = updates.Select(i => i.SerialNumber).ToList();

                originals = await passBookData.Find(serials);
                foreach (var original in originals)
                {
                    EnsurePassBook(original);
                }

                var lostUpdates = updates.Where(i=> !originals.Any(j=> j.SerialNumber == i.SerialNumber)).ToList();

                foreach (var pass in lostUpdates)
                {
                    //removepasses
                    updates.Remove(pass);
                }

                EnsureUnregisterAsync(lostUpdates);
            }
            else
            {
                originals = new List<Db.Pass>() { passBook };
            }

            // By this point every remaining update has a stored original with the same serial
            // number, which the positional pairing in UpdatePassBooks relies on.
            return UpdatePassBooks(originals, updates);
        }
        /// <summary>
        /// Being async void, it is not awaited; an exception thrown by Unregister is not caught in
        /// this method.
        /// </summary>
        private static async void EnsureUnregisterAsync(List<Db.Pass> lostUpdates)
        {
            await Task.Run(() =>
            {
                foreach (var originalPassBook in lostUpdates)
                {
                    var passBookItem = new PassBookRest(originalPassBook.PassBook, Configuration.DeviceId);
                    passBookItem.Unregister();
                }
            });
        }
        /// <summary>
        /// Both lists are sorted by serial number and then paired by position, so each update is
        /// merged into the original at the same rank. Pairing stops when the originals run out, and
        /// leftover originals are left untouched. Example: originals [A, B, C] with updates [A, C]
        /// pair A with A and C with B.
        /// </summary>
        private static List<string> UpdatePassBooks(List<Db.Pass> originals, List<Db.Pass> newPassBooks)
        {
            var result = new List<string>();

            originals = originals.OrderBy(i => i.SerialNumber).ToList();
            newPassBooks = newPassBooks.OrderBy(i => i.SerialNumber).ToList();

            using (var enumeratorOriginal = originals.GetEnumerator())
            {
                foreach (var newPassBook in newPassBooks)
                {
                    if (!enumeratorOriginal.MoveNext())
                    {
                        break;
                    }

                    // Change messages are computed before Update so they are recorded against the
                    // values the pass held before this merge.
                    result.AddRange(
                                    GetChangeMessages(
                                                      enumeratorOriginal.Current, newPassBook));
                    Update(enumeratorOriginal.Current, newPassBook);
                }
            }

            return result;
        }
        /// <summary>
        /// Copies the display fields, folder, tag, status and locales of the new version onto the
        /// stored row, and saves it synchronously before returning. PassBook, SerialNumber,
        /// PassTypeId and ExistImage are not copied. Afterwards it starts deleting, in the
        /// background, the folder the row held before the call.
        /// </summary>
        private static void Update(Db.Pass original, Db.Pass newPass)
        {
            //update en insert siginificaria tener acceso a la clave  de setState para hacer un update
            //separado en la actualziación usando un Clone en lugar del getChange.
            var tempFolder = original.Folder;

            original.Folder = newPass.Folder;
            original.Title = newPass.Title;
            original.Tag = newPass.Tag;
            original.PassStatusId = newPass.PassStatusId;
            original.HeaderLabel = newPass.HeaderLabel;
            original.HeaderValue = newPass.HeaderValue;
            original.HeaderAlignId = newPass.HeaderAlignId;
            original.ForegroundColor = newPass.ForegroundColor;
            original.Background = newPass.Background;
            original.LabelColor = newPass.LabelColor;
            original.Locales = newPass.Locales;

            var localDatabase = new LocalDatabase(Configuration.DataBasePath);
            // Written before the caller reads the pass again (a refresh shows the new version).
            localDatabase.Update(original).Wait();
            DeleteForderAsync(tempFolder);
        }
        /// <summary>
        /// Removes the folder recursively on a worker thread. Errors are logged; callers never see
        /// them because the method is async void.
        /// </summary>
        private static async void DeleteForderAsync(string tempFolder)
        {
            //run code when app continue running
            try
            {
                await Task.Run(() => { Directory.Delete(tempFolder, true); });
            }
            catch (Exception ex)
            {
                Logger.Current.Error(nameof(DeleteForderAsync), ex);
            }
        }
        /// <summary>
        /// Always returns true once parsing finishes; any exception from reading or parsing goes to
        /// the caller instead. The locale that matches the current UI language is used for text,
        /// and the reordered list is what gets stored on the pass.
        /// </summary>
        private static bool TryGetPassBook(string path, List<string> locales, List<string> imagePaths, out Db.Pass passBook)
        {
            //cargar el archivo del pass.
            var result = true;
            var currentCulture = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;

            locales = locales.OrderBy(i => !i.StartsWith(currentCulture)).ToList();

            // llamada secundaria
            var localizedPassBook = GetPassBookLocalized(path, locales.FirstOrDefault());

            //parse info to main mode.
            passBook = CreatePass(path, localizedPassBook, locales, imagePaths);

            Logger.Current.Info("PassManager.TryGetPassBook", "Locale {0}", currentCulture);
            return result;
        }
        /// <summary>
        /// Reads pass.strings lines of the form key = value; into a dictionary. For example,
        /// `"title" = "Hola";` gives the key title and the value Hola, since quotes are removed and
        /// the trailing semicolon is trimmed. A line that fails, including a duplicate key that Add
        /// rejects, is logged and skipped, so the first occurrence wins.
        /// </summary>
        private static PassBook GetPassBookLocalized(string path, string localePath)
        {
            var localeStrings = new Dictionary<string, string>();

            if (!string.IsNullOrWhiteSpace(localePath))
            {
                foreach (var line in File.ReadAllText(Path.Combine(path, localePath))
                                        .Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries))
                {
                    try
                    {
                        if (!string.IsNullOrWhiteSpace(line) && line.Contains("="))
                        {
                            var index = line.IndexOf("=", StringComparison.Ordinal);
                            var key = line.Substring(0, index - 1).Trim().Replace("\"", string.Empty);
                            var value = line.Substring(index + 1).Trim().Replace("\"", string.Empty).TrimEnd(';');
                            localeStrings.Add(key, value);
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Current.Error("GetPassBookLocalized", ex);
                    }
                }
            }

            var passBook = PassBook.FromJson(File.ReadAllText(Path.Combine(path, Pass)));

            foreach (var keys in new[] { passBook.Keys.AuxiliaryFields, passBook.Keys.BackFields, passBook.Keys.HeaderFields, passBook.Keys.PrimaryFields, passBook.Keys.SecondaryFields, })
            {
                foreach (var dicKey in keys)
                {
                    // Only fields whose label and key share a prefix are translated; both the
                    // label and the value are then replaced when the strings file has an entry for
                    // them.
                    if (dicKey.Label.StartsWith(dicKey.Key) || dicKey.Key.StartsWith(dicKey.Label))
                    {
                        string value;

                        if (localeStrings.TryGetValue(dicKey.Label, out value))
                        {
                            dicKey.Label = value;
                        }

                        if (localeStrings.TryGetValue(dicKey.Value, out value))
                        {
                            dicKey.Value = value;
                        }
                    }
                }
            }

            return passBook;
        }
        /// <summary>
        /// Builds the database row from the parsed pass. The first header field supplies the header
        /// label, value and alignment, and the colors are kept as written in pass.json.
        /// </summary>
        private static Db.Pass CreatePass(string path, PassBook passBook, List<string> locales, List<string> imagePaths)
        {
            var pass = new Db.Pass
            {
                PassBook = passBook,
                Folder = path,
                Locales =locales
            };
            var header = passBook.Keys.HeaderFields.FirstOrDefault();

            if (header != null)
            {
                pass.HeaderLabel = header.Label;
                pass.HeaderValue = header.Value;
                pass.HeaderAlignId = (int)header.TextAlignment;
            }
            pass.Title = passBook.LogoText;
            pass.PassTypeId = (int)GetPassType(passBook);
            pass.SerialNumber = passBook.SerialNumber;
            pass.Background = GetHexColor(passBook.BackgroundColor);
            pass.ForegroundColor = GetHexColor(passBook.ForegroundColor);
            pass.LabelColor = GetHexColor(passBook.LabelColor);

            // Resolution is chosen before the image flags are computed, so the flags are read with
            // the chosen Resolution already set.
            SetResolution(pass, imagePaths);
            SetExistImageFlag(pass, imagePaths);

            return pass;
        }
        /// <summary>
        /// ExistImage is built as a bit set: each of the five images whose path appears in the
        /// extracted image list adds its flag to None. The first assignment of 255 is always
        /// overwritten at the end.
        /// </summary>
        private static void SetExistImageFlag(Db.Pass passBook, List<string> imagePaths)
        {
            passBook.ExistImage = 255;
            var images = new Dictionary<ExistImage, string>();
            images.Add(ExistImage.Background, passBook.BackgroundImage);
            images.Add(ExistImage.Icon, passBook.Icon);
            images.Add(ExistImage.Logo, passBook.Logo);
            images.Add(ExistImage.Strip, passBook.StripImage);
            images.Add(ExistImage.Thumbnail, passBook.ThumbnailImage);

            var existImage = ExistImage.None;

            foreach (var keyValuePair in images)
            {
                if (imagePaths.Contains(keyValuePair.Value))
                {
                    existImage |= keyValuePair.Key;
                }
            }

            passBook.ExistImage = (int)existImage;
        }
        /// <summary>
        /// Rebuilds an image list from the stored pass's own image paths, leaving out blanks, for
        /// reparsing when there is no manifest check.
        /// </summary>
        private static List<string> GetExistImagePaths(Db.Pass passBook)
        {
            return new List<string>() { passBook.BackgroundImage, passBook.BackgroundImageHeader, passBook.Icon, passBook.Logo, passBook.StripImage, passBook.ThumbnailImage }.Where(i => !string.IsNullOrWhiteSpace(i)).ToList();
        }
        private static void SetResolution(Db.Pass passBook, List<string> imagePaths)
        {
            try
            {
                foreach (var res in resolutions.SkipWhile(i=> i!=Configuration.Resolution))
                {
                    //pongo resolución llama por  defecto a los métodos
                    passBook.Resolution = res;
                    //paro para el logo, ya que si existe probar mejor  el  icono.
                    if (imagePaths.Contains(passBook.Logo) || imagePaths.Contains(passBook.Icon))
                    {
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Current.Error("PassManager.SetResolution", ex);
            }
        }
        /// <summary>
        /// Returns the color string unchanged.
        /// </summary>
        private static string GetHexColor(string rgbColor)
        {
            return rgbColor;
        }
        /// <summary>
        /// Each manifest entry must resolve inside the pass folder and match the lowercase SHA-1
        /// hex of the file's bytes. The first mismatch or escaping path stops the loop and fails
        /// the check. A missing manifest or any read or parse error also fails it. Full paths of
        /// the .png entries already checked are collected as the pass's images.
        /// </summary>
        private static bool CheckManifest(string path, out List<string> imagePaths)
        {
            //metodo para comprobar las firmas
            Logger.Current.Info("PassManager.CheckManifest", "Start");
            bool result = true;
            imagePaths = new List<string>();

            try
            {
                var manifest = Path.Combine(path, Manifest);
                if (File.Exists(manifest))
                {
                    //recorremos todos las  imagenes  del  fichero manifest
                    var hashes = JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(manifest));

                    foreach (var hash in hashes)
                    {
                        //comprobamos las firmas una a una para saber
                        var filePath = Path.Combine(path, hash.Key);
                        if (!IsInsideFolder(path, filePath))
                        {
                            result = false;
                            break;
                        }

                        var value = GetSha1Hash(filePath);

                        result &= hash.Value == value;
                        if (!result)
                        {
                            break;
                        }

                        //en caso de que no solo se  lea  al final si no que es más logico hacerlo  ya en este  momento

                        if (Path.GetExtension(hash.Key) == ".png")
                        {
                            imagePaths.Add(filePath);
                        }
                    }
                }
                else
                {
                    result = false;
                }
            }
            catch (Exception ex)
            {
                Logger.Current.Error("PassManager.CheckManifest", ex);
                result = false;
            }

            Logger.Current.Info("PassManager.CheckManifest", "End {0}", result);
            return result;
        }
        private static string GetSha1Hash(string filePath)
        {
            return GetSha1Hash(ReadAllBytes(filePath));
        }
        private static byte[] ReadAllBytes(string filePath)
        {
            return File.ReadAllBytes(filePath); 
        }
        /// <summary>
        /// Uses BouncyCastle SHA-1 and formats the 20-byte digest as 40 lowercase hex digits, the
        /// exact form the manifest comparison expects.
        /// </summary>
        private static string GetSha1Hash(byte[] bytes)
        {
            var digestSha1 = new Sha1Digest();
            byte[] result = new byte[digestSha1.GetDigestSize()];
            digestSha1.BlockUpdate(bytes, 0, bytes.Length);
            digestSha1.DoFinal(result, 0);

            string hex = BitConverter.ToString(result).Replace("-", string.Empty);
            return hex.ToLower();
        }
        private static bool CheckSignature(string path, out string passTypeId, out string organizationUnit)
        {
            return CheckSignature(ReadAllBytes(Path.Combine(path,Signature)), ReadAllBytes(Path.Combine(path, Manifest)),out passTypeId, out organizationUnit);
        }
        /// <summary>
        /// Verifies the detached CMS signature in signature against the manifest bytes. For each
        /// signer, every certificate in the embedded store that matches its SignerID supplies the
        /// pass type id and organizational unit, and is then verified. A failed verification or a
        /// verification error stops that signer's loop. The result is that of the last verification
        /// made, and stays false when no certificate matches.
        /// </summary>
        private static bool CheckSignature(byte[] signature, byte[] original, out string passTypeId, out string organizationUnit)
        {
            //esta fución comprueba la firma y tamién  extrae el certificado que comparamos en la  siguiente comprobación.
            Logger.Current.Info("PassManager.CheckSignature", "Start");
            var result = false;

            passTypeId = null;
            organizationUnit = null;
            try
            {
                //comprobación de la firma del pass.
                var sp = new CmsSignedDataParser(new CmsTypedStream(new MemoryStream(original)), signature);

                //The following call is important even if we don't use the output!
                //Otherwise we wont be able to get the Certificates or the SignerInfos!
                sp.GetSignedContent().Drain();

                // Collects the certificates embedded in the signature; GetMatches(null) returns
                // all of them, so each signer's selector filters them.
                var store = sp.GetCertificates("Collection");

                var signers = sp.GetSignerInfos().GetSigners();
                var certList = store.GetMatches(null);

                foreach (SignerInformation signer in signers)
                {
                    X509CertStoreSelector selector = signer.SignerID;

                    foreach (
                        var argh in
                            certList.Cast<Org.BouncyCastle.X509.X509Certificate>()
                                .Where(i => selector != null && selector.Match(i)))
                    {
                        passTypeId = GetPassTypeId(argh.SubjectDN);
                        organizationUnit = GetOrganizationUnit(argh.SubjectDN);

                        try
                        {
                            result = signer.Verify(argh);
                            if (!result)
                            {
                                break;
                            }
                        }
                        catch (Exception ex)
                        {
                            Logger.Current.Info("CheckSignature", string.Format("CheckSignature {0} error {1}", argh.SubjectDN, ex));
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Current.Error("PassManager.CheckSignature", ex);
            }

            Logger.Current.Info("PassManager.CheckSignature", "End {0}", result);
            return result;
        }       
        /// <summary>
        /// Unpacks the archive into a new folder named by a 32-hex-digit GUID under basePath. Every
        /// entry path is checked to stay inside that folder, and one that escapes aborts the whole
        /// extraction. Locale files are recorded by their relative entry key, and only those inside
        /// a subfolder are recorded. Any exception is logged and returns false.
        /// </summary>
        private static bool TryExtractToTempFile(string basePath, Stream zip, out string targetFolder, out List<string> locales)
        {
            locales = new List<string>();
            targetFolder = null;
            try
            {
                var zipFile = ZipArchive.Open(zip);

                string tempDirectory =  Guid.NewGuid().ToString("N");
                targetFolder = Path.Combine(basePath, tempDirectory);

                if (Directory.Exists(targetFolder))
                {
                    Directory.Delete(targetFolder);
                }

                Directory.CreateDirectory(targetFolder);
                foreach (var file in zipFile.Entries)
                {
                    var filePath = Path.Combine(targetFolder, file.Key);

                    if (!IsInsideFolder(targetFolder, filePath))
                    {
                        throw new InvalidDataException("Entry path outside of target folder: " + file.Key);
                    }

                    string basepath = Path.GetDirectoryName(file.Key);
                    var newDic = Path.Combine(targetFolder, basepath);

                    if (!string.IsNullOrWhiteSpace(basepath))
                    {
                        //create uno  a uno los directorio según se van leyendo.
                        if (!Directory.Exists(newDic))
                        {
                            Directory.CreateDirectory(newDic);
                        }

                        if (file.Key.Contains(PassStrings))
                        {
                            locales.Add(file.Key);
                        }
                    }

                    if (File.Exists(filePath))
                    {
                        File.Decrypt(filePath);
                    }

                    // File.Create truncates an existing file, so a repeated entry key leaves the
                    // content of the last one written.
                    using (var fileStream = File.Create(filePath))
                    {
                        file.OpenEntryStream().CopyTo(fileStream);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                Logger.Current.Error("PassManager.TryExtractToTempFile", ex);
            }

            return false;
        }
        /// <summary>
        /// Both paths are made absolute before comparing. The root gets exactly one trailing
        /// separator so a sibling with the same prefix does not count: /data/abc is the root of
        /// /data/abc/x but not of /data/abcd/x. The comparison is ordinal and case-sensitive.
        /// </summary>
        private static bool IsInsideFolder(string folder, string path)
        {
            var root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return Path.GetFullPath(path).StartsWith(root, StringComparison.Ordinal);
        }
        /// <summary>
        /// Uses the certificate's common name only when it has exactly one, and keeps the text
        /// after its last colon, trimmed. Example: "Pass Type ID: pass.example.ticket" gives
        /// "pass.example.ticket". Otherwise it returns null.
        /// </summary>
        private static string GetPassTypeId(X509Name x509Name)
        {
            string result = null;

            var list = x509Name.GetValueList(X509Name.CN);
            if (list.Count == 1)
            {
                result = list[0] as string;
                if (result != null)
                {
                    result = result.Split(new[] { ':' }, StringSplitOptions.RemoveEmptyEntries).Last().Trim();
                }
            }
            return result;
        }
        /// <summary>
        /// Returns the single organizational unit value, or null when there is none or more than
        /// one.
        /// </summary>
        private static string GetOrganizationUnit(X509Name x509Name)
        {
            string result = null;

            var list = x509Name.GetValueList(X509Name.OU);
            if (list.Count == 1)
            {
                result = list[0] as string;
            }

            return result;
        }
        /// <summary>
        /// Both checks are optional and set by Configuration. The pass type identifier in pass.json
        /// must equal the one from the certificate exactly, and the organizational unit is compared
        /// ignoring case. With neither enabled the result is true.
        /// </summary>
        private static bool CheackLastValidations(Db.Pass passBook, string passTypeId, string organizationUnit)
        {
            var result = true;
            if (Configuration.ValidatePassTypeId)
            {
                result &= passBook.PassBook.PassTypeIdentifier == passTypeId;
            }

            if (!string.IsNullOrEmpty(Configuration.OganzationalUnit))
            {
                result &= string.Equals(organizationUnit, Configuration.OganzationalUnit, StringComparison.OrdinalIgnoreCase);
            }

            Logger.Current.Info("PassManager.CheackLastValidations", "Result {0}", result);
            return result;
        }
        #endregion
    }
}
