/*
 * Backs up unsent interior commands to PlayerPrefs as Base64 text of a BinaryFormatter stream,
 * together with the last command id. Restore returns the commands only when the caller's last id
 * differs from the stored one. Cleanup clears the live queue and both keys. Reading back goes
 * through a binder that resolves only allowed types.
 */
using System;
using Sisters;
using System.IO;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using DataModelImplements;

public class InteriorCommandManager {
  private static InteriorCommandManager instance;

  public InteriorCommandManager() {
  }

  /// <summary>
  /// Created lazily on first access, without locking.
  /// </summary>
  public static InteriorCommandManager Instance {
    get {
      if (instance == null) {
        instance = new InteriorCommandManager();
      }
      return instance;
    }
  }

  private BinaryFormatter formatter = new BinaryFormatter { Binder = new CommandTypeBinder() };

  // Only lets the command data types and plain values through when reading back.
  private sealed class CommandTypeBinder : SerializationBinder {
    /// <summary>
    /// Unresolvable or disallowed types throw SerializationException, which Restore catches and
    /// turns into null.
    /// </summary>
    public override Type BindToType(string assemblyName, string typeName) {
      var type = Type.GetType(typeName + ", " + assemblyName);
      if (type == null || !IsAllowed(type)) {
        throw new SerializationException("type not allowed: " + typeName);
      }
      return type;
    }

    /// <summary>
    /// Arrays are judged by element type, and generic types need every argument allowed. Types from
    /// the InteriorCommand assembly then pass and other assemblies fail. Core-library types pass
    /// only if they are primitives, enums, string, decimal, DateTime, TimeSpan, Guid,
    /// System.Collections.Generic types or Nullable. For example, List&lt;int&gt; passes and
    /// List&lt;Type&gt; fails on its argument.
    /// </summary>
    private static bool IsAllowed(Type type) {
      if (type.IsArray) {
        return IsAllowed(type.GetElementType());
      }
      if (type.IsGenericType) {
        foreach (var argument in type.GetGenericArguments()) {
          if (!IsAllowed(argument)) {
            return false;
          }
        }
      }
      if (type.Assembly == typeof(InteriorCommand).Assembly) {
        return true;
      }
      if (type.Assembly != typeof(object).Assembly) {
        return false;
      }
      return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)
        || type == typeof(DateTime) || type == typeof(TimeSpan) || type == typeof(Guid)
        || type.Namespace == "System.Collections.Generic"
        || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>));
    }
  }

  public void Backup(IList<InteriorCommand> commands) {
    // Null or empty input keeps whatever backup is already stored.
    if (commands == null || commands.Count == 0) {
      return;
    }

    string rawdata = null;
    using (MemoryStream ms = new MemoryStream()) {
      try {
        formatter.Serialize(ms, commands);
        rawdata = System.Convert.ToBase64String(ms.GetBuffer());
      } catch (Exception e) {
        Debug.LogError(string.Format("[Interior][Backup]".Blue() + " failed to serialize commands. {0}", e.StackTrace));
        // On failure nothing is written, so the previous backup and last id stay in place.
        return;
      }
    }
    // The stored id is the command_id of the list's last element.
    var lastId = commands[commands.Count - 1].command_id;

    PlayerPrefs.SetString(PrefKey.INTERIOR_COMMAND_QUEUE, rawdata);
    PlayerPrefs.SetString(PrefKey.INTERIOR_COMMAND_LAST_ID, lastId.ToString());

    PlayerPrefs.Save();
  }

  public List<InteriorCommand> Restore(long lastId) {
    long storedLastId = long.MinValue;
    // TryParse leaves 0 when the key is absent or unparsable, so a caller lastId of 0 then counts
    // as up to date.
    long.TryParse(PlayerPrefs.GetString(PrefKey.INTERIOR_COMMAND_LAST_ID), out storedLastId);
    if (lastId == storedLastId) {
      return null; // server is up to date.
    }

    var data = PlayerPrefs.GetString(PrefKey.INTERIOR_COMMAND_QUEUE);
    if (string.IsNullOrEmpty(data)) {
      return null;
    }

    List<InteriorCommand> commands = null;
    using (MemoryStream ms = new MemoryStream(Convert.FromBase64String(data))) {
      try {
        // A payload that is not a List<InteriorCommand> yields null through the as cast.
        commands = formatter.Deserialize(ms) as List<InteriorCommand>;
      } catch (Exception e) {
        Debug.LogError(string.Format("[Interior][Restore]".Blue() + " failed to deserialize commands. {0}", e.StackTrace));
        return null;
      }
    }

    return commands;
  }

  /// <summary>
  /// Login calls this after the restored commands are saved, so the next Restore finds no backup.
  /// </summary>
  public void Cleanup() {
    if (G.commandQueue != null) {
      G.commandQueue.Clear();
    }

    PlayerPrefs.DeleteKey(PrefKey.INTERIOR_COMMAND_QUEUE);
    PlayerPrefs.DeleteKey(PrefKey.INTERIOR_COMMAND_LAST_ID);
    PlayerPrefs.Save();
  }
}
