/*
 * Keeps a per-type cache of downloaded entity lists, each stored in its own file named after the
 * type with a .dat suffix. The constructor registers the known types and their file names. Load
 * then gives each registered type an empty in-memory save, Save<T> fills and writes one, and
 * Delete<T> removes the file and resets the entry. GetOutOfDateData compares the stored versions
 * with the versions in player game data to list the type names that need a refresh. Destroy
 * releases every save and nulls both maps, so calling any other method afterwards throws.
 */
using System;
using System.Collections.Generic;
using ObvoVan;
using UnityEngine;


public class LocalEntityData
{
    /// <summary>
    /// Only the types listed here get an entry from Load; other types join the maps later through
    /// Save&lt;T&gt;.
    /// </summary>
    public LocalEntityData()
    {
        m_types = new Dictionary<Type, string>();
        m_types.Add(typeof(Course), _getFilename<Course>());
        m_types.Add(typeof(SoloChallenge), _getFilename<SoloChallenge>());
        m_types.Add(typeof(Tournament), _getFilename<Tournament>());

        m_types.Add(typeof(StoreProduct), _getFilename<StoreProduct>());
        m_types.Add(typeof(InGameProduct), _getFilename<InGameProduct>());
        m_types.Add(typeof(GameAchievement), _getFilename<GameAchievement>());

        m_types.Add(typeof(Ball), _getFilename<Ball>());
        m_types.Add(typeof(Booster), _getFilename<Booster>());
        m_types.Add(typeof(Card), _getFilename<Card>());
        m_types.Add(typeof(Rank), _getFilename<Rank>());

        m_saves = new Dictionary<Type, EntitySave>();
    }

    public void Destroy()
    {
        if (m_types != null)
        {
            m_types.Clear();
        }

        if (m_saves != null)
        {
            foreach (var pair in m_saves)
            {
                pair.Value.Destroy();
            }

            m_saves.Clear();
        }

        m_types = null;
        m_saves = null;
    }

    /// <summary>
    /// Delete entity data of given entity type
    /// </summary>
    public void Delete<T>()
    {
        Type t = typeof(T);
        string fileName = null;
        // A type that was never registered leaves fileName null and falls back to the
        // constructor's naming rule, so a type named Foo gives Foo.dat.
        m_types.TryGetValue(t, out fileName);
        if (fileName == null)
        {
            fileName = _getFilename<T>();
        }

        // The result of the delete is ignored; the in-memory entry is reset either way.
        if (Gem.Save.DeleteObject(fileName))
        {
            // Okay
        }

        var entitySave = Get<T>();
        if (entitySave != null)
        {
            entitySave.Destroy();
            m_saves.Remove(t);
        }

        // Afterwards the type always has an empty save with the same file name, so Get<T> returns
        // non-null.
        entitySave = new EntitySave();
        entitySave.FileName = fileName;
        m_saves[t] = entitySave;
    }

    /// <summary>
    /// Create an empty entity save for every known entity type.
    /// </summary>
    public void Load()
    {
        foreach (var pair in m_types)
        {
            EntitySave entitySave = null;

            if (entitySave == null)
            {
                entitySave = new EntitySave();
            }

            entitySave.FileName = pair.Value;
            m_saves[pair.Key] = entitySave;
        }
    }

    /// <summary>
    /// Get the entity save of given type if any.
    /// </summary>
    public EntitySave Get<T>()
    {
        EntitySave save = null;
        m_saves.TryGetValue(typeof(T), out save);
        return save;
    }

    /// <summary>
    /// Get the downloaded entity caches version of T
    /// </summary>
    public int GetDataVersion<T>()
    {
        EntitySave save = Get<T>();
        // -1 stands for a type that has no save at all.
        return save != null ? save.Version : -1;
    }

    /// <summary>
    /// save a list of entities with type T to an specific cache file belongs to type T
    /// </summary>
    /// <param name="version">the version of associated document.</param>

    public void Save<T>(List<T> entities, int version) where T : CEntity
    {
        var type = typeof(T);
        EntitySave oldSave = null;
        m_saves.TryGetValue(type, out oldSave);
        // The first save of an unregistered type also records its file name in m_types, so a later
        // Delete<T> finds it there.
        if (oldSave == null)
        {
            oldSave = new EntitySave();
            oldSave.FileName = _getFilename<T>();
            m_saves[type] = oldSave;

            m_types[type] = oldSave.FileName;
        }

        // A List<T> cannot be assigned to a List<CEntity> even when T derives from CEntity, so the
        // entities are copied into a new list.
        List<CEntity> list = new List<CEntity>();
        foreach (var entity in entities)
        {
            list.Add(entity);
        }

        // Version and entities are set in memory before the write, so they stay updated even if
        // the write fails and only an error is logged.
        oldSave.Version = version;
        oldSave.Entities = list;
        if (Gem.Save.SaveObject<EntitySave>(oldSave, oldSave.FileName))
        {
            // Okay
            return;
        }

        Debug.LogError("[LocalEntityData] There was a problem saving Entity data file " + oldSave.FileName);

        return;
    }


    /// <summary>
    /// Every save is checked, including empty ones made by Load or Delete. A type is listed by its
    /// short Name whenever the local and remote versions differ, in either direction.
    /// </summary>
    public List<string> GetOutOfDateData(PlayerGameData gameData)
    {
        List<string> types = new List<string>();
        foreach (var pair in m_saves)
        {
            var type = pair.Key;
            int localVersion = pair.Value.Version;
            int remoteVersion = gameData.GetDataVersion(type);

            if (localVersion != remoteVersion)
            {
                types.Add(type.Name);
            }
        }

        return types;
    }


    private System.Collections.Generic.Dictionary<Type, string> m_types;
    private System.Collections.Generic.Dictionary<Type, EntitySave> m_saves;


    private string _getFilename<T>()
    {
        return typeof(T).Name + ".dat";
    }
}
