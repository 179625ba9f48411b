/*
 * Defines the shared state and persistence of a mission: its identity, display texts, flags and
 * tier, reward and slot values, plus hooks that subclasses override to track progress. Static
 * configuration moves three ways: LoadXMLConfiguration reads it from XML, ConfigData writes
 * matching XML child elements, and SaveBinaryConfiguration and LoadBinaryConfiguration write and
 * read it as a fixed-order binary record. Player progress is kept apart: SaveData and LoadData
 * handle the id, unlocked, reported, availability and slot fields, then call the derived-data
 * hooks. Subclasses take game events through Notify and call UnlockMission, which sets the state
 * flags and then reports to MissionManager.Instance.
 */
using System;
using System.IO;
using UnityEngine;
using XmlTool;
using SbkSerialization;
using System.Security;

public abstract class BaseMission
{
    protected int missionID;
    protected bool unlocked;
    protected bool m_Reported;
    protected bool secret;
    protected bool modified;

    /// <summary>
    /// These four fields hold raw text or localization keys; the Name, Description and
    /// EarnedDescription getters translate them only when MissionManager enables localization,
    /// while ID_Name, ConfigData and the binary serializers use the raw value.
    /// </summary>
    protected string m_MissionStringID = string.Empty;
    protected string name = string.Empty;
    protected string description = string.Empty;
    protected string m_EarnedDescription = string.Empty;
    protected string m_SecretDescription = string.Empty;

    protected int points;
    protected int iconID;
    protected int soundeffectID;

    protected MissionConfig.TYPE type;
    protected MissionConfig.GROUP group;

    /// <summary>
    /// Tier and reward start at 1, but LoadXMLConfiguration overwrites both with the values from
    /// the XML.
    /// </summary>
    protected int m_Tier = 1;
    protected int m_Reward = 1;

    protected bool m_IsAvailable;
    protected int m_Slot;

    /// <summary>
    /// Starts true and stays so when the XML has no ShowProgression element; UnlockMission clears
    /// it.
    /// </summary>
    protected bool m_ShowProgression = true;

    protected BaseMission()
    {
    }

    public int MissionID
    {
        get { return missionID; }
        set { missionID = value; }
    }

    public string MissionStringID
    {
        get { return m_MissionStringID; }
        set { m_MissionStringID = value; }
    }

    public bool Unlocked
    {
        get { return unlocked; }
        set { unlocked = value; }
    }

    public bool Reported
    {
        get { return m_Reported; }
        set { m_Reported = value; }
    }

    public bool IsAvailable
    {
        get { return m_IsAvailable; }
        set { m_IsAvailable = value; }
    }

    public bool Secret
    {
        get { return secret; }
        set { secret = value; }
    }

    public bool ShowProgression
    {
        get { return m_ShowProgression; }
        set { m_ShowProgression = value; }
    }

    public bool Modified
    {
        get { return modified; }
        set { modified = value; }
    }

    public string Name
    {
        get
        {
            // Localization applies only when a MissionManager instance exists and has
            // m_UseLocalization set; otherwise the stored text or key is returned unchanged.
            if (MissionManager.Instance != null && MissionManager.Instance.m_UseLocalization)
                return LocalizationManager.Instance.GetString(name);
            return name;
        }
        set { name = value; }
    }

    /// <summary>
    /// Reads and writes the raw name field with no localization, so with localization on it gives
    /// the key itself.
    /// </summary>
    public string ID_Name
    {
        get { return name; }
        set { name = value; }
    }

    public string Description
    {
        get 
        {
            string retVal = description;
            // A secret mission that is not yet unlocked shows the secret description in place of
            // the real one; once UnlockMission clears Secret, the real text shows.
            if (secret && !unlocked)
                retVal = m_SecretDescription;

            if (MissionManager.Instance != null  && MissionManager.Instance.m_UseLocalization)
                return LocalizationManager.Instance.GetString(retVal);
            return retVal;
        }
        set { description = value; }
    }

    public string EarnedDescription
    {
        get
        {
            string retVal = m_EarnedDescription;
            // Same substitution as Description, so the earned text stays hidden until the mission
            // is unlocked.
            if (secret && !unlocked)
                retVal = m_SecretDescription;

            if (MissionManager.Instance != null && MissionManager.Instance.m_UseLocalization)
                return LocalizationManager.Instance.GetString(retVal);
            return retVal;
        }
        set { m_EarnedDescription = value; }
    }

    public int Points
    {
        get { return points; }
        // Stored as a magnitude: setting -25 stores 25. LoadBinaryConfiguration reads into the
        // field directly and skips this step.
        set { points = Math.Abs(value); }
    }

    public virtual int Progress
    {
        // A base mission reports full progress; subclasses override this with their own
        // percentage.
        get { return 100; }
    }

    public virtual string TextProgress
    {
        // Text for a finished mission, looked up by a fixed localization key; QuantityBasedMission
        // overrides it to show a count while locked.
        get { return LocalizationManager.Instance.GetString("id_Mission_Completed"); }
    }

    public int IconID
    {
        get { return iconID; }
        set { iconID = value; }
    }

    public int SoundeffectID
    {
        get { return soundeffectID; }
        set { soundeffectID = value; }
    }

    public MissionConfig.TYPE Type
    {
        get { return type; }
        set { type = value; }
    }

    public MissionConfig.GROUP Group
    {
        get { return group; }
        set { group = value; }
    }
    
    public string SecretDescription
    {
        get { return m_SecretDescription; }
        set { m_SecretDescription = value; }
    }

    public int Tier
    {
        get { return m_Tier; }
        set { m_Tier = value; }
    }

    public int Reward
    {
        get { return m_Reward; }
        set { m_Reward = value; }
    }

    public int Slot
    {
        get { return m_Slot; }
        set { m_Slot = value; }
    }

    /// <summary>
    /// Marks the mission done: no longer secret or available, progression hidden, flagged Modified.
    /// MissionManager is told only after the flags are set, so its handler sees the unlocked state;
    /// MissionManager.Instance must exist here.
    /// </summary>
    protected void UnlockMission()
    {
        Unlocked = true;
        Secret = false;
        Modified = true;
        IsAvailable = false;
        m_ShowProgression = false;

        MissionManager.Instance.OnMissionUnlocked(this);

    }

    /// <summary>
    /// Sets the same flags as UnlockMission but does not call MissionManager.OnMissionUnlocked.
    /// </summary>
    public void CHEATUnlockMission()
    {
        Unlocked = true;
        Secret = false;
        Modified = true;
        IsAvailable = false;
        m_ShowProgression = false;
    }

    /// <summary>
    /// Empty here; QuantityBasedMission overrides these to clear its count, with i_Level limiting
    /// the reset to the mission's level.
    /// </summary>
    public virtual void Reset(int i_Level)
    {

    }

    public virtual void Reset()
    {
    }
    
    protected virtual void OnReset()
    {

    }
    
    /// <summary>
    /// Takes an event payload; each subclass casts it to its own struct type and decides whether to
    /// unlock.
    /// </summary>
    public virtual void Notify(BaseMissionStruct iStruct)
    {

    }
    
	public virtual string Info
    {
        // Summary text; the base version gives only the type name, and subclasses add their
        // conditions.
        get { return string.Format("{0}", Type.ToString()); }
    }

    /// <summary>
    /// Restores progress flags from an XML save node; a null node leaves the current values
    /// untouched.
    /// </summary>
    public virtual void Load(XmlTool.XmlNode i_SavedData)
    {
        if (i_SavedData != null)
        {
            Unlocked = i_SavedData.GetChild("unlocked").GetElementAsBool();
            Reported = i_SavedData.GetChild("reported").GetElementAsBool();
            IsAvailable = i_SavedData.GetChild("isAvailable").GetElementAsBool();
        }
    }

    /// <summary>
    /// Writes the configuration in a fixed order that LoadBinaryConfiguration reads back field for
    /// field; adding, removing or moving a field here needs the same change there, or every later
    /// field is misread. Subclasses append their fields after calling this.
    /// </summary>
    public virtual void SaveBinaryConfiguration(BinaryWriter ao_OutputStream)
    {
        SbkSerializer<int>.Write(ao_OutputStream, MissionID);
        SbkSerializer<string>.Write(ao_OutputStream, MissionStringID);
        SbkSerializer<int>.Write(ao_OutputStream, (int)Type);
        SbkSerializer<int>.Write(ao_OutputStream, (int)Group);
        SbkSerializer<string>.Write(ao_OutputStream, name);
        SbkSerializer<string>.Write(ao_OutputStream, description);
        SbkSerializer<string>.Write(ao_OutputStream, m_EarnedDescription);
        SbkSerializer<string>.Write(ao_OutputStream, m_SecretDescription);
        SbkSerializer<int>.Write(ao_OutputStream, Points);
        SbkSerializer<bool>.Write(ao_OutputStream, Secret);
        SbkSerializer<bool>.Write(ao_OutputStream, m_ShowProgression);
        SbkSerializer<int>.Write(ao_OutputStream, IconID);
        SbkSerializer<int>.Write(ao_OutputStream, SoundeffectID);
        SbkSerializer<bool>.Write(ao_OutputStream, Modified);
        SbkSerializer<int>.Write(ao_OutputStream, m_Tier);
        SbkSerializer<bool>.Write(ao_OutputStream, m_IsAvailable);
        SbkSerializer<int>.Write(ao_OutputStream, m_Slot);
        SbkSerializer<int>.Write(ao_OutputStream, m_Reward);
    }

    public virtual void LoadBinaryConfiguration(BinaryReader ao_InputStream)
    {
		// Reused for both enum values, which the stream holds as ints.
		int iLoadInt = 0;

        SbkSerializer<int>.Read(ao_InputStream, ref missionID);
        SbkSerializer<string>.Read(ao_InputStream, ref m_MissionStringID);
        SbkSerializer<int>.Read(ao_InputStream, ref iLoadInt);
        // The cast does not check the int against the enum's members.
        Type = (MissionConfig.TYPE)iLoadInt;
        SbkSerializer<int>.Read(ao_InputStream, ref iLoadInt);
        Group = (MissionConfig.GROUP)iLoadInt;
        SbkSerializer<string>.Read(ao_InputStream, ref name);
        SbkSerializer<string>.Read(ao_InputStream, ref description);
        SbkSerializer<string>.Read(ao_InputStream, ref m_EarnedDescription);
        SbkSerializer<string>.Read(ao_InputStream, ref m_SecretDescription);
        SbkSerializer<int>.Read(ao_InputStream, ref points);
        SbkSerializer<bool>.Read(ao_InputStream, ref secret);
        SbkSerializer<bool>.Read(ao_InputStream, ref m_ShowProgression);
        SbkSerializer<int>.Read(ao_InputStream, ref iconID);
        SbkSerializer<int>.Read(ao_InputStream, ref soundeffectID);
        SbkSerializer<bool>.Read(ao_InputStream, ref modified);
        SbkSerializer<int>.Read(ao_InputStream, ref m_Tier);
        SbkSerializer<bool>.Read(ao_InputStream, ref m_IsAvailable);
        SbkSerializer<int>.Read(ao_InputStream, ref m_Slot);
        SbkSerializer<int>.Read(ao_InputStream, ref m_Reward);
    }

    /// <summary>
    /// Reads the id from an attribute and the rest from child elements. ShowProgression is the only
    /// child checked for presence first. Modified is cleared, so a mission loaded from XML starts
    /// with no changes.
    /// </summary>
    public virtual void LoadXMLConfiguration(XmlTool.XmlNode i_SavedData)
    {
        MissionID = i_SavedData.GetAttributeAsInt("id");
        MissionStringID = i_SavedData.GetChild("stringID").GetElement();
        Type = MissionConfig.GetTypeEnumFromString(i_SavedData.GetChild("type").GetElement());
        Group = MissionConfig.GetGroupEnumFromString(i_SavedData.GetChild("group").GetElement());
        // Name's setter writes the raw field, so this stores the XML text or key, not a localized
        // string.
        Name = i_SavedData.GetChild("name").GetElement();
        description = i_SavedData.GetChild("description").GetElement();
        m_EarnedDescription = i_SavedData.GetChild("earneddescription").GetElement();
        m_SecretDescription = i_SavedData.GetChild("secretDescription").GetElement();
        Points = i_SavedData.GetChild("points").GetElementAsInt();
        Secret = i_SavedData.GetChild("secret").GetElementAsBool();
        if (i_SavedData.GetChild("ShowProgression") != null)
        {
            m_ShowProgression = i_SavedData.GetChild("ShowProgression").GetElementAsBool();
        }

        IconID = i_SavedData.GetChild("iconid").GetElementAsInt();
        SoundeffectID = i_SavedData.GetChild("soundeffectid").GetElementAsInt();
        Modified = false;
        Tier = i_SavedData.GetChild("Tier").GetElementAsInt();
        Reward = i_SavedData.GetChild("Reward").GetElementAsInt();
        Slot = i_SavedData.GetChild("Slot").GetElementAsInt();
    }
    
    /// <summary>
    /// Builds the child elements whose tags LoadXMLConfiguration reads, with strings escaped by
    /// SecurityElement.Escape, so "&amp;" becomes "&amp;amp;". Booleans are written as lowercase
    /// true or false and enums by name. No id is written; LoadXMLConfiguration takes the id from an
    /// attribute of the enclosing node.
    /// </summary>
    public virtual string ConfigData
    {
        get
        {
            string missionData = string.Empty;

            missionData += string.Format("\n\t\t<stringID>{0}</stringID>", SecurityElement.Escape(m_MissionStringID));
            missionData += string.Format("\n\t\t<name>{0}</name>", SecurityElement.Escape(name));
            missionData += string.Format("\n\t\t<description>{0}</description>", SecurityElement.Escape(description));
            missionData += string.Format("\n\t\t<earneddescription>{0}</earneddescription>", SecurityElement.Escape(m_EarnedDescription));
            missionData += string.Format("\n\t\t<secretDescription>{0}</secretDescription>", SecurityElement.Escape(m_SecretDescription));
            missionData += string.Format("\n\t\t<secret>{0}</secret>", (Secret) ? "true" : "false");
            missionData += string.Format("\n\t\t<ShowProgression>{0}</ShowProgression>", (m_ShowProgression) ? "true" : "false");
            missionData += string.Format("\n\t\t<points>{0}</points>", Points);
            missionData += string.Format("\n\t\t<iconid>{0}</iconid>", IconID);
            missionData += string.Format("\n\t\t<soundeffectid>{0}</soundeffectid>", SoundeffectID);
            missionData += string.Format("\n\t\t<type>{0}</type>", Type);
            missionData += string.Format("\n\t\t<group>{0}</group>", Group);
            missionData += string.Format("\n\t\t<Tier>{0}</Tier>", Tier);
            missionData += string.Format("\n\t\t<Reward>{0}</Reward>", Reward);
            missionData += string.Format("\n\t\t<Slot>{0}</Slot>", Slot);

            return missionData;
        }
    }

    /// <summary>
    /// Reads progress in the order SaveData writes it; LoadDerivedData then reads whatever the
    /// subclass appended, so each pair of hooks must keep the same order.
    /// </summary>
    public void LoadData(BinaryReader ao_InputStream)
    {
        SbkSerializer<int>.Read(ao_InputStream, ref missionID);
        SbkSerializer<bool>.Read(ao_InputStream, ref unlocked);
        SbkSerializer<bool>.Read(ao_InputStream, ref m_Reported);
        SbkSerializer<bool>.Read(ao_InputStream, ref m_IsAvailable);
        SbkSerializer<int>.Read(ao_InputStream, ref m_Slot);
        LoadDerivedData(ao_InputStream);
    }

    /// <summary>
    /// Writes only progress state, not texts or configuration; SaveDerivedData appends subclass
    /// fields after the slot.
    /// </summary>
    public void SaveData(BinaryWriter ao_OutputStream)
    {
        SbkSerializer<int>.Write(ao_OutputStream, missionID);
        SbkSerializer<bool>.Write(ao_OutputStream, unlocked);
        SbkSerializer<bool>.Write(ao_OutputStream, m_Reported);
        SbkSerializer<bool>.Write(ao_OutputStream, m_IsAvailable);
        SbkSerializer<int>.Write(ao_OutputStream, m_Slot);
        SaveDerivedData(ao_OutputStream);
    }
    
    protected virtual void SaveDerivedData(BinaryWriter ao_OutputStream)
    {
        //This is meant to be inherited
    }
    protected virtual void LoadDerivedData (BinaryReader ao_InputStream)
    {
        //This is meant to be inherited
    }
}
