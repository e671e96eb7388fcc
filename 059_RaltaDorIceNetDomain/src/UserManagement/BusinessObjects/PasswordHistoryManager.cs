using RaltaDor.IceNet.Sdk.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RaltaDor.IceNet.Domain.UserManagement.BusinessObjects
{
  ///<summary>
  /// Менеджер истории изменений пароля пользователя
  /// </summary>
  /// <remarks>
  /// Не является потокобезопасным по своей природе. Контроль доступа к его методам следует осуществлять
  /// извне
  /// </remarks>
  public class PasswordHistoryManager
  {
    ///<summary>
    /// История сохраненных паролей (хэш + salt записи)
    /// </summary>
    private readonly List<Pair<string, string>> _history = new List<Pair<string, string>>();

    ///<summary>
    /// Создает новый экземпляр <see cref="PasswordHistoryManager"/> с пустой историей.
    /// </summary>
    public PasswordHistoryManager()
    {
    }

    ///<summary>
    /// Создает новый экземпляр <see cref="PasswordHistoryManager"/> по сериализованному значению
    /// истории.
    /// </summary>
    public PasswordHistoryManager(string serializedHistory)
    {
      if(serializedHistory == null)
        throw new ArgumentNullException("serializedHistory");

      // Empty records between commas are skipped, so an empty string yields an empty history.
      _history.AddRange(serializedHistory.Split(new[] {","}, StringSplitOptions.RemoveEmptyEntries)
        .Select(rec =>
          {
            // Splits only at the first "|", so the salt part may itself hold "|"; a record missing
            // either side is dropped below.
            var hist = rec.Split(new[] {"|"}, 2, StringSplitOptions.RemoveEmptyEntries);
            if(hist.Length != 2)
              return Pair.Make<string, string>(null, null);
            return Pair.Make(hist[0], hist[1]);
          })
        .Where(pair => pair.First != null));
    }

    /// <summary>
    /// Возвращает, была ли задействована указанная лексема ранее.
    /// </summary>
    public bool Contains(string password)
    {
      if(password == null)
        throw new ArgumentNullException("password");

      // Each entry is checked against its own salt, so the cost grows with the history length.
      return _history.Any(pair => SecurityUtils.ValidatePassword(password, pair.First, pair.Second));
    }

    /// <summary>
    /// Добавляет лексему в историю, занимая новое положение (как самая последняя).
    /// </summary>
    public void AddPassword(string password, int maxPasswordCount)
    {
      if(password == null)
        throw new ArgumentNullException("password");

      string hash, salt;
      SecurityUtils.HashPassword(password, out hash, out salt);

      AddPassword(hash, salt, maxPasswordCount);
    }


    /// <summary>
    /// Добавляет хэш лексемы в историю, занимая новое положение (как самая последняя).
    /// </summary>
    public void AddPassword(string hash, string salt, int maxPasswordCount)
    {
      if(hash == null)
        throw new ArgumentNullException("hash");
      if(salt == null)
        throw new ArgumentNullException("salt");
      if(maxPasswordCount < 0)
        throw new ArgumentException("Argument maxPasswordCount must be non-negative.", "maxPasswordCount");

      // Trims to one less than the limit before adding, so the history never exceeds
      // maxPasswordCount; with limit 3 and 5 entries, the two oldest go, then the new one makes 3.
      Truncate(Math.Max(0, maxPasswordCount - 1));

      // A limit of zero clears the history and stores nothing, so reuse checks then always pass.
      if(maxPasswordCount > 0)
        _history.Add(Pair.Make(hash, salt));
    }

    /// <summary>
    /// Усекает историю хэшей до указанной длины.
    /// </summary>
    /// <param name="maxPasswordCount">Максимальное количество хранимых записей в истории.
    /// Если указать 0, то история очистится полностью</param>
    public void Truncate(int maxPasswordCount)
    {
      if(maxPasswordCount < 0)
        throw new ArgumentException("Argument maxPasswordCount must be non-negative.", "maxPasswordCount");

      // Entries are kept oldest first, so removing from index 0 drops the oldest ones.
      if(Count > maxPasswordCount)
        _history.RemoveRange(0, Count - maxPasswordCount);
    }

    /// <summary>
    /// Количество записей в истории.
    /// </summary>
    public int Count
    {
      get { return _history.Count; }
    }

    /// <summary>
    /// Возвращает историю в сериализованном виде.
    /// </summary>
    public string SerializedHistory
    {
      get
      {
        // The format is "hash|salt" records joined by commas, which the string constructor parses
        // back; a hash containing "|" or "," would not restore as saved.
        return string.Join(",",
          _history
            .Select(pair => pair.First + "|" + pair.Second));
      }
    }
  }
}
