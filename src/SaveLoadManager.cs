using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

using UnityEngine;

public static class SaveLoadManager
{
    /// <summary>
    /// Saves given data to a particular location
    /// </summary>
    /// <typeparam name="T">Type of the data</typeparam>
    /// <param name="dataToSave">Data that we want to save</param>
    /// <param name="name">The name for file</param>
    public static void SaveToFile<T>(T dataToSave, string name)
    {
        //use binary formatter for loading and saving
        BinaryFormatter bf = new BinaryFormatter();
        FileStream fs = new FileStream(Application.persistentDataPath + "/" + name + ".sav", FileMode.Create);
        bf.Serialize(fs, dataToSave);
        fs.Close();
    }

    /// <summary>
    /// Load data from file
    /// </summary>
    /// <param name="name">Name of file</param>
    public static T LoadFromFile<T>(string name) //name of file to load
    {
        if (File.Exists(Application.persistentDataPath + "/" + name + ".sav"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            bf.Binder = new SaveDataBinder(typeof(T).Assembly);
            using (FileStream fs = new FileStream(Application.persistentDataPath + "/" + name + ".sav", FileMode.Open))
            {
                return (T)bf.Deserialize(fs);
            }
        }
        else
        {
            return default(T);
        }

    }

    /// <summary>
    /// Only lets save data types, plain values and collections be read back from a file
    /// </summary>
    private sealed class SaveDataBinder : SerializationBinder
    {
        private readonly Assembly dataAssembly;

        public SaveDataBinder(Assembly dataAssembly)
        {
            this.dataAssembly = dataAssembly;
        }

        public override Type BindToType(string assemblyName, string typeName)
        {
            Type type = Type.GetType(typeName + ", " + assemblyName);
            if (type == null || !IsAllowedType(type))
            {
                throw new SerializationException("Type not allowed in save file: " + typeName);
            }
            return type;
        }

        private bool IsAllowedType(Type type)
        {
            if (type.IsArray)
            {
                return IsAllowedType(type.GetElementType());
            }
            foreach (Type argument in type.GetGenericArguments())
            {
                if (!IsAllowedType(argument))
                {
                    return false;
                }
            }
            if (type.Assembly == dataAssembly)
            {
                return true;
            }
            if (type.Assembly != typeof(object).Assembly)
            {
                return false;
            }
            return type == typeof(string)
                || (type.IsValueType && type.Namespace == "System")
                || type.Namespace == "System.Collections.Generic"
                || type.Namespace == "System.Collections";
        }
    }
}
