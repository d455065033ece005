/*
 * Turns four typed key/value dictionaries (int, float, double, string) into one binary payload,
 * optionally encrypts it with the configured key, and writes it behind a fixed three-uint header
 * to a .sav file under the device's save directory; loading reverses this. Saving runs
 * build_serialized_bytes, then create_file_header, writes both to a temp file, checks its length
 * and only then replaces the main file, reporting failures through the output events. Loading
 * validates the header into the shared s_file_header, reads the payload after it, then decrypts
 * according to that header's flag and rebuilds the dictionaries in the same int, float, double,
 * string order they were written. Because the decryption choice comes from s_file_header, a header
 * read has to come before parsing file data. EncryptionKey must be set before EncryptionEnabled
 * can be turned on.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public static class SaveStateExporter
{
    //Constants
    private const byte SAVE_FILE_VERSION = 1;
    /// <summary>
    /// Three uint fields of four bytes each give a 12-byte header; writer and reader both use this
    /// size, and the payload always starts at this byte offset.
    /// </summary>
    private const int FILE_HEADER_SIZE = sizeof(uint) * (int)FileHeaderIndices.NumIndices;
    /// <summary>
    /// Appended by get_save_file_path, so callers pass bare names such as "slot1" and the file
    /// becomes slot1.sav.
    /// </summary>
    private const string SAVE_FILE_EXTENSION = ".sav";

    //Data
    private static uint[] s_file_header = null;
    /// <summary>
    /// Positions of the uint fields in the header, in file order; NumIndices counts them and sizes
    /// both the header arrays and FILE_HEADER_SIZE, so a field added before it grows the header and
    /// changes which files read_file_header accepts.
    /// </summary>
    private enum FileHeaderIndices : byte
    {
        HeaderSizeIndex=0, // total number of bytes in the FileHeader.
        SaveFileVersion,   // file version specifier.
        /// <summary>
        /// Holds 1 when the payload was encrypted at write time and 0 otherwise; loading decides
        /// whether to decrypt from this stored value, not from the current EncryptionEnabled.
        /// </summary>
        FileEncryptionIndex,
        NumIndices
    }
    //Encyption
    static string s_encryption_key;
    /// <summary>
    /// A null or empty value is logged and ignored, so the previous key stays in place; this setter
    /// cannot clear the key.
    /// </summary>
    public static string EncryptionKey
    {
        get { return s_encryption_key; }
        set
        {
            if(string.IsNullOrEmpty(value))
            {
                SaveSystem.save_system_log("SaveStateExporter: EncryptionKey: value is invalid!", LogLevel.LogError);
                return;
            }
            s_encryption_key = value;
        }
    }
    static bool s_encryption_enabled = false;
    /// <summary>
    /// Turning encryption on is refused while no key is set, so EncryptionKey must be assigned
    /// first; turning it off always succeeds. The flag drives both payload encryption in
    /// build_serialized_bytes and the flag written by create_file_header.
    /// </summary>
    public static bool EncryptionEnabled
    {
        get { return s_encryption_enabled; }
        set
        {
            if(value && string.IsNullOrEmpty(EncryptionKey))
            {
                SaveSystem.save_system_log("SaveStateExporter: EncryptionEnabled: could not be enabled, EncryptionKey is invalid!", LogLevel.LogError);
                return;
            }
            s_encryption_enabled = value;
        }
    }

    //Events
    public static event System.Action<string,string> on_save_file_load_failed_event;
    /// <summary>
    /// Raised with the final .sav path just before the temp file is written, after the payload has
    /// already been built.
    /// </summary>
    public static event System.Action<string> on_save_file_output_attempt_started_event;
    /// <summary>
    /// Receives either a MetricErrorTypes name or the full text of an exception, so handlers cannot
    /// rely on a fixed set of values.
    /// </summary>
    public static event System.Action<string> on_save_file_output_failed_event;
    /// <summary>
    /// Only the member names matter: they are turned into strings with ToString and passed to the
    /// failure events as error identifiers.
    /// </summary>
    enum MetricErrorTypes
    {
        InvalidFileName,
        InvalidHeader,
        FileEmpty,
        FileMissing,
        InvalidData
    }
    public static bool CompressionEnabled { get; set; }

    /// <summary>
    /// Produces the payload without the header: four sections back to back in int, float, double,
    /// string order, which parse_data reads in that same order. A null dictionary still contributes
    /// a four-byte zero count, so the layout stays parseable. When encryption is on, the whole
    /// concatenated buffer is encrypted in place before it is returned; an exception during
    /// concatenation or encryption is logged and gives null.
    /// </summary>
    public static byte[] build_serialized_bytes(
        Dictionary<string,int> int_dictionary,
        Dictionary<string,float> float_dictionary,
        Dictionary<string,double> double_dictionary,
        Dictionary<string,string> string_dictionary
    )
    {
        //Serialize all the data into the byte buffers
        byte[] int_serialized_data = serialize_dictionary<int>(int_dictionary);
        byte[] float_serialized_data = serialize_dictionary<float>(float_dictionary);
        byte[] double_serialized_data = serialize_dictionary<double>(double_dictionary);
        byte[] string_serialized_data = serialize_string_dictionary(string_dictionary);

        //Concatenate them into a new buffer
        int data_length =
            int_serialized_data.Length +
            float_serialized_data.Length +
            double_serialized_data.Length +
            string_serialized_data.Length;

        try
        {
            // For example, int {"hp":5} with the other three dictionaries null takes 4 + 4 + 4 + 2
            // = 14 bytes plus three 4-byte zero counts, so data_length is 26.
            byte[] data_buffer = new byte[data_length];
            uint data_buffer_offset = 0;
            
            // The order of these four calls is the payload format; changing it breaks parse_data
            // and every save already on disk.
            concatenate_data(int_serialized_data, data_buffer, ref data_buffer_offset);
            concatenate_data(float_serialized_data, data_buffer, ref data_buffer_offset);
            concatenate_data(double_serialized_data, data_buffer, ref data_buffer_offset);
            concatenate_data(string_serialized_data, data_buffer, ref data_buffer_offset);
            
            //Encrypt the data buffer
            if(EncryptionEnabled)
                CryptoUtilities.gc_rc4_byte_encrypt(data_buffer, EncryptionKey);

            return data_buffer;
        }
        catch (System.Exception ex)
        {
            SaveSystem.save_system_log("SaveStateExporter: build_serialized_bytes: Failed to save game data: " + ex.ToString(), LogLevel.LogError);
        }

        return null;
    }

    //Public Methods
    public static byte[] save_game_state_to_file(
        string save_file_name,
        Dictionary<string,int> int_dictionary,
        Dictionary<string,float> float_dictionary,
        Dictionary<string,double> double_dictionary,
        Dictionary<string,string> string_dictionary)
    {
        // The verbose dump runs before the file name is checked and swaps in empty dictionaries
        // for null ones, so a null argument only gives an empty section in the log.
        if (SaveSystem.IsLoggingEnabled)
        {
            //Build debug string of all the output values
            var debug_string = new StringBuilder("SaveStateExporter: save_game_state_to_file: saving current state to file.\n");
            debug_string.AppendLine("Save State Values:");
            debug_string.AppendLine("\tInt Values:");
            foreach(KeyValuePair<string,int> entry in int_dictionary ?? new Dictionary<string,int>())
            {
                debug_string.AppendLine(string.Format("\t\tKey:{0} Value:{1}",entry.Key,entry.Value));
            }
            debug_string.AppendLine("\tFloat Values:");
            foreach(KeyValuePair<string,float> entry in float_dictionary ?? new Dictionary<string,float>())
            {
                debug_string.AppendLine(string.Format("\t\tKey:{0} Value:{1}",entry.Key,entry.Value));
            }
            debug_string.AppendLine("\tDouble Values:");
            foreach(KeyValuePair<string,double> entry in double_dictionary ?? new Dictionary<string,double>())
            {
                debug_string.AppendLine(string.Format("\t\tKey:{0} Value:{1}",entry.Key,entry.Value));
            }
            debug_string.AppendLine("\tString Values:");
            foreach(KeyValuePair<string,string> entry in string_dictionary ?? new Dictionary<string,string>())
            {
                debug_string.AppendLine(string.Format("\t\tKey:{0} Value:{1}",entry.Key,entry.Value));
            }
            SaveSystem.save_system_log(debug_string.ToString(), LogLevel.LogVerbose);
        }

        // An empty name would resolve to a file called just ".sav", so it is rejected before any
        // serialization work.
        if (string.IsNullOrEmpty(save_file_name))
        {
            SaveSystem.save_system_log("SaveStateExporter: save_game_state_to_file: Failed to save game data, Save file name was null or empty!", LogLevel.LogError);
            invoke_save_output_failed(MetricErrorTypes.InvalidFileName.ToString());
            return null;
        }

        //build the raw byte data given the dictionaries
        var complete_save_data = build_serialized_bytes(int_dictionary, float_dictionary, double_dictionary, string_dictionary);
        // A null result comes from the exception path in build_serialized_bytes and is reported as
        // InvalidData.
        if(complete_save_data == null)
        {
            SaveSystem.save_system_log("SaveStateExporter: save_game_state_to_file: Failed to save game data, serialized data failed to build!", LogLevel.LogError);
            invoke_save_output_failed(MetricErrorTypes.InvalidData.ToString());
            return null;
        }

        FileStream fs = null;
        try
        {
            //Get the file that will be output
            var header_buffer = create_file_header();
            var save_file_path = get_save_file_path(save_file_name);
            // Data first goes to name_temp.sav in the same directory; the main file is replaced
            // only after that temp file passes the length check, so a write that fails or comes
            // out short leaves the previous main save in place.
            var temp_save_file_path = get_save_file_path(string.Format("{0}_temp",save_file_name));

            if (on_save_file_output_attempt_started_event != null)
            {
                on_save_file_output_attempt_started_event(save_file_path);
            }

            SaveSystem.save_system_log("SaveStateExporter: save_game_state_to_file: Temp Save Path: " + temp_save_file_path, LogLevel.LogVerbose);

            //Delete the existing files
            if (File.Exists(temp_save_file_path))
                File.Delete(temp_save_file_path);

            //Create the save file, stream the new save data into it
            create_data_directory_if_needed();

		    // The stale temp file was deleted first because OpenOrCreate does not truncate: a
		    // longer leftover file would keep trailing bytes and fail the length check below.
		    // FileShare.Read lets other readers open the file while it is being written.
		    fs = new FileStream(temp_save_file_path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.Read);
		    fs.Write(header_buffer, 0, header_buffer.Length);
            fs.Write(complete_save_data, 0, complete_save_data.Length);
            // Setting fs to null after closing tells the cleanup after the catch that no stream is
            // left open.
            fs.Close(); fs = null;

            FileInfo temp_save_file_info = new FileInfo(temp_save_file_path);
            // Expected size is header plus payload, e.g. 12 + 26 = 38 bytes for the single-int
            // example; any other size on disk counts as a failed write.
            int expected_length = header_buffer.Length + complete_save_data.Length;
            if (!temp_save_file_info.Exists || temp_save_file_info.Length != expected_length)
            {
                SaveSystem.save_system_log(
                    "SaveStateExporter: save_game_state_to_file: Failed to save game data to temp file: "
                    + temp_save_file_path + " file length: " + temp_save_file_info.Length
                    + ", expected length: " + expected_length,
                    LogLevel.LogError);

                // On this path the temp file is left as it is and the main save is untouched; the
                // method still continues and returns the payload.
                invoke_save_output_failed(MetricErrorTypes.FileEmpty.ToString());
            }
            else
            {
                SaveSystem.save_system_log("SaveStateExporter: save_game_state_to_file: Save written to temp file, transferring to main file: " + save_file_path, LogLevel.LogVerbose);
                // File.Move throws when the target exists, hence the delete first; File.Delete
                // does nothing when the main file is absent, as on a first save.
                File.Delete(save_file_path);
                File.Move(temp_save_file_path,  save_file_path);
            }

            // In debug builds on Android, a second copy of header plus payload goes to a fixed
            // /sdcard path named after the save; it is written even when the temp-file check above
            // failed.
            if(Debug.isDebugBuild)
            {
                if(Application.platform == RuntimePlatform.Android)
                {
                    fs = new FileStream(string.Format("/sdcard/{0}{1}",save_file_name,SAVE_FILE_EXTENSION), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.Read);
                    fs.Write(header_buffer,0,header_buffer.Length);
                    fs.Write(complete_save_data,0,complete_save_data.Length);
                    fs.Close(); fs = null;
                }
            }
        }
        catch(System.Exception ex)
        {
            // Any I/O exception, including one from the debug copy, is logged and reported with
            // its full text; the payload is still returned below.
            SaveSystem.save_system_log("SaveStateExporter: save_game_state_to_file: Failed to save game data: "+ex.ToString(),LogLevel.LogError);
            invoke_save_output_failed(ex.ToString());
        }

        // fs is non-null only if an exception struck between opening a stream and closing it, so
        // this releases the handle on the half-written file.
        if(fs != null)
        {
            try
            {
                //Make sure the file stream was closed to prevent locking
                fs.Close();
            }
            catch(System.Exception ex)
            {
                SaveSystem.save_system_log("SaveStateExporter: Failed to close save game data: " + ex.ToString(), LogLevel.LogError);
            }
        }

        //No matter what, always return the complete_save_data
        return complete_save_data;
    }

    /// <summary>
    /// Raises the output failure event if anything is subscribed; with no subscribers the failure
    /// is only logged.
    /// </summary>
    private static void invoke_save_output_failed(string error)
    {
        if (on_save_file_output_failed_event != null)
        {
            on_save_file_output_failed_event(error);
        }
    }

    /// <summary>
    /// Resolves a bare name to its .sav path and checks existence first, so a missing file is
    /// reported as FileMissing with that path instead of as a header failure.
    /// </summary>
    public static byte[] load_bytes_from_file(string save_file_name)
    {
        if (string.IsNullOrEmpty(save_file_name))
        {
            SaveSystem.save_system_log("SaveStateExporter: load_bytes_from_file: Failed to load game data, Save file name was null or empty!", LogLevel.LogError);
            invoke_load_failed_event(MetricErrorTypes.InvalidFileName.ToString(), string.Empty);
            return null;
        }

        string save_file_path = get_save_file_path(save_file_name);

        //load the file at that path
        if(!File.Exists(save_file_path))
        {
            SaveSystem.save_system_log("SaveStateExporter: load_bytes_from_file: No save file found for file_name: " + save_file_name, LogLevel.LogError);
            invoke_load_failed_event(MetricErrorTypes.FileMissing.ToString(), save_file_path);
            return null;
        }

        return load_bytes_from_file_path(save_file_path);
    }

    /// <summary>
    /// Reads a file in two passes: read_file_header opens it once to validate the header, then a
    /// second stream reads everything after the first FILE_HEADER_SIZE bytes. Returns the payload
    /// still encrypted if it was saved that way, or null plus a load-failed event on any problem.
    /// The header remains in s_file_header afterwards and decides decryption in preprocess_data and
    /// load_game_state_from_data.
    /// </summary>
    public static byte[] load_bytes_from_file_path(string save_file_path)
    {
        // Assigned even when the read fails, so a failed load leaves s_file_header null and a
        // later load_game_state_from_data then falls back to EncryptionEnabled.
        s_file_header = read_file_header(save_file_path);
        if(s_file_header == null)
        {
          SaveSystem.save_system_log("SaveStateExporter: load_bytes_from_file_path:could not read the file header", LogLevel.LogError);
          invoke_load_failed_event(MetricErrorTypes.InvalidHeader.ToString(), save_file_path);
          return null;
        }

        //Read the stream of bytes from the file into the Buffer
        byte[] save_data = null;
        FileStream fs = null;
        try
        {
            //open the file
            fs = new FileStream(save_file_path, FileMode.Open, FileAccess.Read, FileShare.Read);

            int raw_data_length = (int)fs.Length;
            // A file of exactly 12 bytes has a valid header but no payload; it is reported as
            // FileEmpty, save_data stays null, and null is returned once the stream is closed.
            if(raw_data_length <= FILE_HEADER_SIZE)
            {
                SaveSystem.save_system_log("SaveStateExporter: load_bytes_from_file_path: Game save file was empty.", LogLevel.LogError);
                invoke_load_failed_event(MetricErrorTypes.FileEmpty.ToString(), save_file_path);
            }
            else
            {
                //seek file stream offset to start of the save data
                fs.Seek(FILE_HEADER_SIZE, System.IO.SeekOrigin.Begin);

                //read the data
                int save_data_length = raw_data_length - FILE_HEADER_SIZE;
                save_data = new byte[save_data_length];
                // Read is called once; if it returns fewer bytes than the payload length, the
                // partial buffer is dropped and null returned.
                int bytes_read = fs.Read(save_data,0,save_data_length);
                if(bytes_read != save_data_length)
                {
                    SaveSystem.save_system_log("SaveStateExporter: load_bytes_from_file_path: Failed to read game save data from file!", LogLevel.LogError);
                    invoke_load_failed_event(MetricErrorTypes.InvalidData.ToString(), save_file_path);
                    save_data = null;
                }
            }
        }
        catch(System.Exception ex)
        {
            SaveSystem.save_system_log("SaveStateExporter: load_bytes_from_file_path: Failed to load game data: "+ex.ToString(),LogLevel.LogError);
            invoke_load_failed_event(ex.ToString(), save_file_path);
        }

        // fs is null only when the FileStream constructor threw; otherwise the stream is closed
        // here, with close errors ignored, and save_data is returned, null after any of the
        // failures above.
        if (fs == null)
            return null;

        //Close the file stream
        try
        {
            //Make sure the file stream was closed to prevent locking
            fs.Close();
        }
        catch(System.Exception)
        { }
        return save_data;
    }

    /// <summary>
    /// Passes the error identifier or exception text together with the path being loaded; the path
    /// is empty when no name was given.
    /// </summary>
    private static void invoke_load_failed_event(string error, string file_path)
    {
        if (on_save_file_load_failed_event != null)
        {
            on_save_file_load_failed_event(error, file_path);
        }
    }

    /// <summary>
    /// Returns false when the file could not be read or when decryption or parsing fails. Each
    /// section that parses replaces the caller's dictionary with a new instance rather than merging
    /// into it.
    /// </summary>
    public static bool load_game_state_from_file(
        string save_file_name,
        ref Dictionary<string,int> int_dictionary,
        ref Dictionary<string,float> float_dictionary,
        ref Dictionary<string,double> double_dictionary,
        ref Dictionary<string,string> string_dictionary)
    {
        //load a byte buffer from the save file
        var save_data = load_bytes_from_file(save_file_name);
        if(save_data == null)
            return false;

        //process the bytes into the dictionary
        return preprocess_data(save_data,ref int_dictionary,ref float_dictionary,ref double_dictionary,ref string_dictionary);
    }

    /// <summary>
    /// Same as load_game_state_from_file but takes a full path, so the existence check is skipped
    /// and a missing file surfaces as an InvalidHeader failure from read_file_header.
    /// </summary>
    public static bool load_game_state_from_file_path(
        string save_file_path,
        ref Dictionary<string, int> int_dictionary,
        ref Dictionary<string, float> float_dictionary,
        ref Dictionary<string, double> double_dictionary,
        ref Dictionary<string, string> string_dictionary)
    {
        //load a byte buffer from the save file
        var save_data = load_bytes_from_file_path(save_file_path);
        if (save_data == null)
            return false;

        //process the bytes into the dictionary
        return preprocess_data(save_data, ref int_dictionary, ref float_dictionary, ref double_dictionary, ref string_dictionary);
    }

    /// <summary>
    /// Parses a payload already held in memory, such as the array returned by
    /// save_game_state_to_file or load_bytes_from_file; no header is read here, so decryption
    /// depends on shared state rather than on the data itself.
    /// </summary>
    public static bool load_game_state_from_data(
        byte[] data,
        ref Dictionary<string,int> int_dictionary,
        ref Dictionary<string,float> float_dictionary,
        ref Dictionary<string,double> double_dictionary,
        ref Dictionary<string,string> string_dictionary)
    {
        //decrypt it if needed: the flag of the last file header read, else the current setting
        bool encrypted = s_file_header != null ? System.Convert.ToBoolean(s_file_header[(uint)FileHeaderIndices.FileEncryptionIndex]) : EncryptionEnabled;
        // Decryption works on the array in place, so after a successful call the caller's data
        // holds plaintext.
        if (encrypted && !decrypt_data_in_place(data))
            return false;

        //process the bytes into the dictionary
        return parse_data(data,ref int_dictionary,ref float_dictionary,ref double_dictionary,ref string_dictionary);
    }

    /// <summary>
    /// Deletes only name.sav; a leftover name_temp.sav is not removed. An empty name is logged at
    /// debug level and ignored.
    /// </summary>
    public static void delete_save_files(string save_file_name)
    {
        if(string.IsNullOrEmpty(save_file_name))
        {
            SaveSystem.save_system_log("SaveStateExporter: delete_save_files: Failed to delete game data, Save file name was null or empty!",LogLevel.LogDebug);
            return;
        }
    
        var save_file_path = get_save_file_path(save_file_name);
        if (File.Exists(save_file_path))
            File.Delete(save_file_path);
    }

    /// <summary>
    /// Prefers the path from DeviceUtilities and falls back to Unity's persistentDataPath when that
    /// is null or empty; it is recomputed and logged on every call, and one save calls it three
    /// times.
    /// </summary>
    public static string get_save_file_directory()
    {
        var save_directory = DeviceUtilities.get_internal_storage_path();
        save_directory = !string.IsNullOrEmpty(save_directory) ? save_directory : Application.persistentDataPath;
        SaveSystem.save_system_log("SaveStateExporter: get_save_file_directory: save directory returned: "+save_directory,LogLevel.LogDebug);
        return save_directory;
    }

    /// <summary>
    /// Joins with a forward slash, e.g. directory /data/files and name slot1 give
    /// /data/files/slot1.sav.
    /// </summary>
    public static string get_save_file_path(string save_file_name)
    {
        return get_save_file_directory()+"/"+save_file_name+SAVE_FILE_EXTENSION;
    }
    
    //Private Methods
    static bool decrypt_data_in_place(byte[] data)
    {
        // Without a key nothing can be decrypted, so the load fails here before CryptoUtilities is
        // called.
        if(string.IsNullOrEmpty(EncryptionKey))
        {
            SaveSystem.save_system_log("SaveStateExporter: decrypt_data_in_place: Failed to load game save file. File is encrypted, but the encryption key is not set yet!",LogLevel.LogError);
            return false;
        }

        // True means the data array now holds plaintext ready for parse_data.
        if(CryptoUtilities.gc_rc4_byte_decrypt(data, EncryptionKey))
            return true;

        //If we got here, decryption failed
        SaveSystem.save_system_log("SaveStateExporter: decrypt_data_in_place: Failed to load game save file. Decryption failed.",LogLevel.LogError);
        return false;
    }

    /// <summary>
    /// Requires s_file_header to hold the header of the file the data came from; both callers reach
    /// it only after load_bytes_from_file_path returned non-null, which guarantees that. Any
    /// nonzero flag value counts as encrypted.
    /// </summary>
    static bool preprocess_data(
        byte[] data,
        ref Dictionary<string,int> int_dictionary,
        ref Dictionary<string,float> float_dictionary,
        ref Dictionary<string,double> double_dictionary,
        ref Dictionary<string,string> string_dictionary
    )
    {
        bool needs_decryption = System.Convert.ToBoolean(s_file_header[(uint)FileHeaderIndices.FileEncryptionIndex]);
        if(needs_decryption)
        {
            if(!decrypt_data_in_place(data))
                return false;
        }

        return parse_data(data,ref int_dictionary,ref float_dictionary,ref double_dictionary,ref string_dictionary);        
    }

    /// <summary>
    /// Reads the four sections in write order with one running read_index, each populate call
    /// moving it past its section. An exception in one section is logged but parsing goes on from
    /// wherever read_index stopped. The result is false only when a dictionary is still null after
    /// its section, meaning the caller passed null and that section did not parse.
    /// </summary>
    static bool parse_data(
        byte[] data,
        ref Dictionary<string,int> int_dictionary,
        ref Dictionary<string,float> float_dictionary,
        ref Dictionary<string,double> double_dictionary,
        ref Dictionary<string,string> string_dictionary
    )
    {
        try
        {
            int read_index = 0;

            //int dictionary
            try
            {
                populate_dictionary<int>(data, ref int_dictionary, ref read_index);
            }
            catch(System.Exception ex)
            {
                SaveSystem.save_system_log("SaveStateExporter: parse_data: exception while parsing int_dictionary data " + ex.ToString(), LogLevel.LogError);
            }

            // A caller that passes empty dictionaries instead of null never returns false here,
            // since a failed section leaves the passed dictionary in place.
            if(int_dictionary == null)
            {
                return false;
            }

            // Zero entries is legal, since a null or empty dictionary at save time writes a zero
            // count, so this is only a warning.
            if(int_dictionary.Count == 0)
            {
                SaveSystem.save_system_log("SaveStateExporter: parse_data: No valid data parsed from int_dictionary data", LogLevel.LogWarning);
            }
            //float dictionary
            try
            {
                populate_dictionary<float>(data, ref float_dictionary, ref read_index);
            }
            catch(System.Exception ex)
            {
                SaveSystem.save_system_log("SaveStateExporter: parse_data: exception while parsing float_dictionary data " + ex.ToString(), LogLevel.LogError);
            }

            if(float_dictionary == null)
            {
                return false;
            }

            if(float_dictionary.Count == 0)
            {
                SaveSystem.save_system_log("SaveStateExporter: parse_data: No valid data parsed from float_dictionary data", LogLevel.LogWarning);
            }
            //double dictionary
            try
            {
                // read_index has already moved past the int and float sections here; if either
                // section stopped early, this one starts reading at that earlier offset.
                populate_dictionary<double>(data, ref double_dictionary, ref read_index);
            }
            catch(System.Exception ex)
            {
                SaveSystem.save_system_log("SaveStateExporter: parse_data: exception while parsing double_dictionary data " + ex.ToString(), LogLevel.LogError);
            }

            if(double_dictionary == null)
            {
                return false;
            }

            if(double_dictionary.Count == 0)
            {
                SaveSystem.save_system_log("SaveStateExporter: parse_data: No valid data parsed from double_dictionary data", LogLevel.LogWarning);
            }
            //string dictionary
            try
            {
                populate_string_dictionary(data, ref string_dictionary, ref read_index);
            }
            catch(System.Exception ex)
            {
                SaveSystem.save_system_log("SaveStateExporter: parse_data: exception while parsing string_dictionary data " + ex.ToString(), LogLevel.LogError);
            }

            // The string section is last, so nothing reads read_index after it.
            if(string_dictionary == null)
            {
                return false;
            }

            if(string_dictionary.Count == 0)
            {
                SaveSystem.save_system_log("SaveStateExporter: parse_data: No valid data parsed from string_dictionary data", LogLevel.LogWarning);
            }
        }
        catch(System.Exception ex)
        {
            // This outer catch covers only code outside the per-section handlers, such as the null
            // checks and the logging calls.
            SaveSystem.save_system_log("SaveStateExporter: parse_data: Failed to parse data: "+ex.ToString(), LogLevel.LogError);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Opens the file on its own, reads 12 bytes and copies them into three uints in the platform's
    /// byte order, the same order create_file_header writes. Returns null when the file is shorter
    /// than a header, cannot be opened, stores a header size other than 12, or carries a version
    /// other than SAVE_FILE_VERSION; the encryption field is not checked here.
    /// </summary>
    private static uint[] read_file_header(string save_file_path)
    {
        try
        {
            using(FileStream file_stream = new FileStream(save_file_path,FileMode.Open,FileAccess.Read))
            {
                //read the serialized file header into a byte buffer
                byte[] file_header_buffer = new byte[FILE_HEADER_SIZE];
                // A file under 12 bytes gives a short read and is rejected here.
                int bytes_read = file_stream.Read(file_header_buffer,0,FILE_HEADER_SIZE);
                if(bytes_read != FILE_HEADER_SIZE)
                {
                    SaveSystem.save_system_log("SaveStateExporter: read_file_header: Failed to read file header from save data!",LogLevel.LogError);
                    return null;
                }

                //copy the buffer bytes into a the file header array of uints
                var file_header = new uint[(uint)FileHeaderIndices.NumIndices];
                System.Buffer.BlockCopy(file_header_buffer,0,file_header,0,FILE_HEADER_SIZE);

                //Validate the file header size
                uint header_size = file_header[(uint)FileHeaderIndices.HeaderSizeIndex];
                // A mismatch means the first four bytes are not the size field of a three-field
                // header from this format.
                if(header_size != FILE_HEADER_SIZE)
                {
                    SaveSystem.save_system_log("SaveStateExporter: read_file_header: Save file corruption, Inconsistent file header sizes! "+header_size+" vs "+ FILE_HEADER_SIZE,LogLevel.LogError);
                    return null;
                }
                
                //Validate the save file version
                uint version = file_header[(uint)FileHeaderIndices.SaveFileVersion];
                // Any other version is rejected outright; no conversion happens here.
                if(version != SAVE_FILE_VERSION)
                {
                    SaveSystem.save_system_log("SaveStateExporter: read_file_header: Read save file version as: "+ version +", current save file version is: "+SAVE_FILE_VERSION+" - file should already have been patched!",LogLevel.LogError);
                    return null;
                }
                return file_header;
            }
        }
        catch(System.Exception ex)
        {
            SaveSystem.save_system_log("SaveStateExporter: read_file_header: Failed to read file header: "+ex.ToString(),LogLevel.LogError);
            return null;
        }
    }

    /// <summary>
    /// Stores size 12, version 1 and the current encryption flag as 0 or 1, then copies the three
    /// uints into a 12-byte array ready for fs.Write.
    /// </summary>
    private static byte[] create_file_header()
    {
        uint[] file_header = new uint[(uint)FileHeaderIndices.NumIndices];
        file_header[(uint)FileHeaderIndices.HeaderSizeIndex] = FILE_HEADER_SIZE;
        file_header[(uint)FileHeaderIndices.SaveFileVersion] = SAVE_FILE_VERSION;
        file_header[(uint)FileHeaderIndices.FileEncryptionIndex] = System.Convert.ToUInt32(EncryptionEnabled);

        byte[] file_header_buffer = new byte[FILE_HEADER_SIZE];
        System.Buffer.BlockCopy(file_header,0,file_header_buffer,0,FILE_HEADER_SIZE);
        return file_header_buffer;
    }

    /// <summary>
    /// Creates the save directory if it is missing and logs if it is still missing afterwards; it
    /// does not throw in that case, so the FileStream opened next fails and save_game_state_to_file
    /// catches that.
    /// </summary>
    private static void create_data_directory_if_needed()
    {
        var save_file_directory = get_save_file_directory();
		if (!Directory.Exists(save_file_directory))
        {
			Directory.CreateDirectory(save_file_directory);
        }

        if(!Directory.Exists(save_file_directory))
        {
            SaveSystem.save_system_log("SaveStateExporter: create_data_directory_if_needed: failed to create the save file directory at " + save_file_directory, LogLevel.LogError);
        }
    }

    /// <summary>
    /// Layout is a four-byte count, then every value at its fixed width, then every key as a
    /// four-byte byte length followed by its UTF-8 bytes. Keys and values are gathered in one
    /// enumeration, so entry i of the value block and of the key block belong together. A null
    /// dictionary yields four zero bytes, which read back as a count of zero.
    /// </summary>
    private static byte[] serialize_dictionary<T>(Dictionary<string,T> dictionary)
    {
        if(dictionary == null)
        {
            SaveSystem.save_system_log("SaveStateExporter: serialize_dictionary: Dictionary was null for type: "+typeof(T), LogLevel.LogError);
            return new byte[sizeof(uint)];
        }

        //get the keys and values for faster processing
        byte[] data_buffer = null;

        var num_entries = dictionary.Count;
        var keys = new List<string>(num_entries);
        var values = new List<T>(num_entries);
        // Starts at four bytes per entry for the key length prefixes, then adds each key's UTF-8
        // byte count, which can exceed its character count.
        int string_entries_length = sizeof(uint) * num_entries;
        foreach(KeyValuePair<string,T> entry in dictionary)
        {
            values.Add(entry.Value);
            keys.Add(entry.Key);
            string_entries_length += System.Text.Encoding.UTF8.GetByteCount(entry.Key);
        }

        //calculate the required buffersize (num entries + des values + entry key string data)
        int data_buffer_size = sizeof(uint) + (num_entries * get_size_of_type<T>()) + string_entries_length;

        //Create the data buffer and add the values
        data_buffer = new byte[data_buffer_size];
        // num_entries is an int, so GetBytes gives exactly four bytes. For float {"a":1.5,"bc":2}:
        // 4 for the count + 2×4 values + (4+1) + (4+2) key bytes = 23 bytes.
        var num_elements_bytes = System.BitConverter.GetBytes(num_entries);
        System.Buffer.BlockCopy(num_elements_bytes,0,data_buffer,0,sizeof(uint));
        var offset = sizeof(uint);
        for(int index = 0; index < values.Count; ++index)
        {
            // Buffer.BlockCopy works on arrays of primitives, so each value is wrapped in a
            // one-element array to copy its raw bytes in platform byte order.
            var value = new T[1];
            value[0] = values[index];
            System.Buffer.BlockCopy(value,0,data_buffer,offset,get_size_of_type<T>());
            offset += get_size_of_type<T>();
        }

        //Add the key string data
        for(int index = 0; index < num_entries; ++index)
        {
            var string_bytes = System.Text.Encoding.UTF8.GetBytes(keys[index]);
            var string_length = string_bytes.Length;
            var string_length_bytes = System.BitConverter.GetBytes(string_length);
            System.Buffer.BlockCopy(string_length_bytes,0,data_buffer, offset,sizeof(uint));
            offset += sizeof(uint);
            System.Buffer.BlockCopy(string_bytes,0,data_buffer,offset,string_length);
            offset += string_bytes.Length;
        }

        return data_buffer;
    }

    //note, data buffer should be preparsed to remove headers!
    static void populate_dictionary<T>(byte[] raw_save_data, ref Dictionary<string,T> dictionary, ref int save_data_byte_index)
    {
        //extract the number of values stored
        var num_save_values = System.BitConverter.ToInt32(raw_save_data, save_data_byte_index);
        // Rejects negative counts and counts above one entry per eight bytes of the whole buffer,
        // since each entry needs at least a four-byte key length plus a value of four or more
        // bytes; a 100-byte buffer allows at most 12. On rejection it returns without advancing
        // the index or assigning the dictionary.
        if(num_save_values < 0 || num_save_values > (raw_save_data.Length/(2*sizeof(uint))))
        {
            SaveSystem.save_system_log(string.Format("SaveStateExporter: populate_dictionary: Invalid num_save_values [{0}] for dictionary of type {1}",num_save_values.ToString(),typeof(T)),LogLevel.LogError);
            return;
        }
        save_data_byte_index += sizeof(int);


        //use the number of values to extract the values
        var values = new T[num_save_values];
        var values_data_length = num_save_values * get_size_of_type<T>();
        // All values are copied in one block, matching the fixed-width section
        // serialize_dictionary writes; a count that runs past the end of the buffer makes
        // BlockCopy throw, and parse_data catches it.
        System.Buffer.BlockCopy(raw_save_data,save_data_byte_index,values,0,values_data_length);
        save_data_byte_index += values_data_length;

        //extract the keys for the values
        var keys = new string[num_save_values];
        for(int index = 0; index < num_save_values; ++index)
        {
            var key_length = System.BitConverter.ToInt32(raw_save_data, save_data_byte_index);
            save_data_byte_index += sizeof(uint);
            // A negative key_length makes this allocation throw, and one past the buffer end makes
            // the following BlockCopy throw; parse_data catches either.
            byte[] key_bytes = new byte[key_length];
            System.Buffer.BlockCopy(raw_save_data,save_data_byte_index,key_bytes,0,key_length);
            save_data_byte_index += key_length;
            keys[index] = System.Text.Encoding.UTF8.GetString(key_bytes);
        }

        // The dictionary is replaced only after every key is read, so a section that throws leaves
        // the caller's dictionary unchanged; a repeated key keeps the value of its last
        // occurrence.
        dictionary = new Dictionary<string, T>(num_save_values);
        //build the dictionary by mapping the keys to the values
        for(int index = 0; index < num_save_values; ++index)
        {
            var key = keys[index];
            var value = values[index];
            dictionary[key] = value;
        }
    }

    /// <summary>
    /// Same count-first layout as serialize_dictionary, except values have variable length: after
    /// the count come all values, each as a four-byte UTF-8 length plus bytes, then all keys in the
    /// same form and order. For example, {"k":"ab"} gives 4 + (4+2) + (4+1) = 15 bytes.
    /// </summary>
    private static byte[] serialize_string_dictionary(Dictionary<string,string> dictionary)
    {
        if(dictionary == null)
        {
            SaveSystem.save_system_log("SaveStateExporter: serialize_string_dictionary: Dictionary was null!", LogLevel.LogError);
            return new byte[sizeof(uint)];
        }

        //get the keys and values for faster processing
        byte[] data_buffer = null;

        var num_entries = dictionary.Count;
        var keys = new List<string>(num_entries);
        var values = new List<string>(num_entries);
        // Both totals start with one four-byte length prefix per entry, before any string bytes
        // are added.
        uint keys_length = sizeof(uint) * (uint)num_entries;
        uint values_length = sizeof(uint) * (uint)num_entries;
        foreach(KeyValuePair<string,string> entry in dictionary)
        {
            keys.Add(entry.Key);
            values.Add(entry.Value);
            keys_length += (uint)System.Text.Encoding.UTF8.GetByteCount(entry.Key);
            values_length += (uint)System.Text.Encoding.UTF8.GetByteCount(entry.Value);
        }

        //calculate the required buffersize (num entries + value string data + entry key string data)
        uint data_buffer_size = sizeof(uint) + keys_length + values_length;

        //Create the data buffer and add the values
        data_buffer = new byte[data_buffer_size];
        var num_elements_bytes = System.BitConverter.GetBytes(num_entries);
        System.Buffer.BlockCopy(num_elements_bytes,0,data_buffer,0,sizeof(uint));
        var offset = sizeof(uint);
        for(int index = 0; index < values.Count; ++index)
        {
            byte[] value_bytes = System.Text.Encoding.UTF8.GetBytes(values[index]);
            uint string_length = (uint)value_bytes.Length;
            byte[] string_length_bytes = System.BitConverter.GetBytes(string_length);
            System.Buffer.BlockCopy(string_length_bytes,0,data_buffer,offset,sizeof(uint));
            offset += sizeof(uint);
            System.Buffer.BlockCopy(value_bytes,0,data_buffer,offset,(int)string_length);
            offset += value_bytes.Length;
        }

        //Add the key string data
        for(int index = 0; index < num_entries; ++index)
        {
            byte[] key_bytes = System.Text.Encoding.UTF8.GetBytes(keys[index]);
            int string_length = key_bytes.Length;
            byte[] string_length_bytes = System.BitConverter.GetBytes(string_length);
            System.Buffer.BlockCopy(string_length_bytes,0,data_buffer, offset,sizeof(uint));
            offset += sizeof(uint);
            System.Buffer.BlockCopy(key_bytes,0,data_buffer,offset,string_length);
            offset += key_bytes.Length;
        }

        return data_buffer;
    }

    /// <summary>
    /// Reads the layout serialize_string_dictionary writes: a count, then that many length-prefixed
    /// values, then as many length-prefixed keys, paired by position. The count check and the late
    /// dictionary assignment work as in populate_dictionary.
    /// </summary>
    static void populate_string_dictionary(byte[] raw_save_data, ref Dictionary<string,string> dictionary, ref int save_data_byte_index)
    {
        //extract the number of values stored
        var num_save_values = System.BitConverter.ToInt32(raw_save_data, save_data_byte_index);
        if(num_save_values < 0 || num_save_values > (raw_save_data.Length/(2*sizeof(uint))))
        {
            SaveSystem.save_system_log(string.Format("SaveStateExporter: populate_string_dictionary: Invalid num_save_values [{0}] for string dictionary",num_save_values.ToString()),LogLevel.LogError);
            return;
        }
        save_data_byte_index += sizeof(int);

        //extract the values
        var values = new string[num_save_values];
        for(int index = 0; index < num_save_values; ++index)
        {
            // Each value's length comes just before its bytes; after this loop the index must land
            // exactly on the first key's length, so one wrong length shifts every key read after
            // it.
            var value_length = System.BitConverter.ToInt32(raw_save_data, save_data_byte_index);
            save_data_byte_index += sizeof(uint);
            byte[] value_bytes = new byte[value_length];
            System.Buffer.BlockCopy(raw_save_data,save_data_byte_index,value_bytes,0,value_length);
            save_data_byte_index += value_length;
            var value = System.Text.Encoding.UTF8.GetString(value_bytes);
            values[index] = value;
        }

        //extract the keys for the values
        var keys = new string[num_save_values];
        for(int index = 0; index < num_save_values; ++index)
        {
            var key_length = System.BitConverter.ToInt32(raw_save_data, save_data_byte_index);
            save_data_byte_index += sizeof(uint);
            byte[] key_bytes = new byte[key_length];
            System.Buffer.BlockCopy(raw_save_data,save_data_byte_index,key_bytes,0,key_length);
            save_data_byte_index += key_length;
            keys[index] = System.Text.Encoding.UTF8.GetString(key_bytes);
        }

        // As with the typed sections, the caller's dictionary is replaced only here, and duplicate
        // keys keep the last value read.
        dictionary = new Dictionary<string, string>(num_save_values);
        //build the dictionary by mapping the keys to the values
        for(int index = 0; index < num_save_values; ++index)
        {
            var key = keys[index];
            var value = values[index];
            dictionary[key] = value;
        }
    }

    /// <summary>
    /// Byte width of each supported primitive; any other T logs an error and returns 0.
    /// </summary>
    static int get_size_of_type<T>()
    {
        var type = typeof(T);
        if(type == typeof(int))
        {
            return sizeof(int);
        }
        else if(type == typeof(uint))
        {
            return sizeof(uint);
        }
        else if(type == typeof(float))
        {
            return sizeof(float);
        }
        else if(type == typeof(double))
        {
            return sizeof(double);
        }
        SaveSystem.save_system_log("SaveStateExporter: get_size_of_type: Unsupported Type: "+type, LogLevel.LogError);
        return 0;
    }

    /// <summary>
    /// Copies the whole source at target_offset and advances the offset by its length, so
    /// successive calls lay sections end to end; the target must already be large enough for all of
    /// them, as build_serialized_bytes sizes it.
    /// </summary>
    static void concatenate_data(byte[] source_buffer, byte[] target_buffer, ref uint target_offset)
    {
        System.Buffer.BlockCopy(source_buffer,0,target_buffer,(int)target_offset,source_buffer.Length);
        target_offset += (uint)source_buffer.Length;
    }

    /// <summary>
    /// Calls made from code compiled without UNITY_EDITOR are removed, so outside the editor this
    /// does nothing. It writes the given text as UTF-8 to the same .sav path a binary save of that
    /// name uses, replacing that file, and swallows every exception.
    /// </summary>
    [System.Diagnostics.Conditional("UNITY_EDITOR")]
    public static void save_game_state_to_readable_file(string save_file_name, string data)
    {
        FileStream fs = null;
        try
        {
            //Get the file that will be output
            var save_file_path = get_save_file_path(save_file_name);

            //Delete the existing files
            if (File.Exists (save_file_path))
                File.Delete (save_file_path);

            //Create the save file, stream the new save data into it
            create_data_directory_if_needed();

		    // Deleting the file first matters for the same reason as in save_game_state_to_file:
		    // OpenOrCreate keeps any longer old content past the new end.
		    fs = new FileStream(save_file_path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.Read);
		    byte[] data_bytes = new UTF8Encoding(true).GetBytes(data);
		    fs.Write(data_bytes, 0, data_bytes.Length);
            fs.Close(); fs = null;
        }
        catch(System.Exception)
        { }

        // Reached with fs set only when writing threw after the stream opened; closing it here
        // releases the file handle.
        if(fs != null)
        {
            try
            {
                //Make sure the file stream was closed to prevent locking
                fs.Close();
            }
            catch(System.Exception)
            { }
        }
    }

}
