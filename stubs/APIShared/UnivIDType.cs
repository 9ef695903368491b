// Stands in for the missing BrimeDex.APIShared library; written from this project's calls.

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace BrimeDex.APIShared
{
    /// <summary>
    /// A registered kind of object (e.g. "DISPDRUG") with the factory that builds its objects.
    /// The concept classes register their type in their static initialiser.
    /// </summary>
    [Serializable]
    public class UnivIDType
    {
        private static readonly Dictionary<string, UnivIDType> types = new Dictionary<string, UnivIDType>();
        private static bool classesInitialised;

        private readonly string name;
        [NonSerialized]
        private readonly UnivIDObjectFactory factory;

        protected UnivIDType(string id, string displayLabel, UnivIDObjectFactory factory, bool tableBased)
        {
            this.name = id;
            this.factory = factory;
        }

        public string Name
        {
            get { return name; }
        }

        internal UnivIDObjectFactory Factory
        {
            get { return factory; }
        }

        public static UnivIDType Register(string id, string displayLabel, UnivIDObjectFactory factory)
        {
            return Register(id, displayLabel, factory, false);
        }

        public static UnivIDType Register(string id, string displayLabel, UnivIDObjectFactory factory, bool tableBased)
        {
            return Add(new UnivIDType(id, displayLabel, factory, tableBased));
        }

        /// <summary>
        /// Registers the type once; a second registration of the same id returns the first one.
        /// </summary>
        internal static UnivIDType Add(UnivIDType type)
        {
            lock (types)
            {
                UnivIDType known;
                if (types.TryGetValue(type.name, out known))
                    return known;

                types.Add(type.name, type);
                return type;
            }
        }

        /// <summary>
        /// The registered type of this id, or null. A type whose class has not been initialised
        /// yet is found too: see InitialiseRegisteringClasses.
        /// </summary>
        public static UnivIDType GetInstance(string id)
        {
            UnivIDType type = find(id);
            if (type == null)
            {
                InitialiseRegisteringClasses();
                type = find(id);
            }
            return type;
        }

        public static UnivIDType[] GetAllUnivIDTypes()
        {
            InitialiseRegisteringClasses();
            lock (types)
            {
                return types.Values.ToArray();
            }
        }

        private static UnivIDType find(string id)
        {
            lock (types)
            {
                UnivIDType type;
                types.TryGetValue(id, out type);
                return type;
            }
        }

        /// <summary>
        /// Runs, once, the static initialiser of every loaded class (in assemblies that use this
        /// library) that declares a static field of type UnivIDType, since those initialisers are
        /// where the types are registered. An initialiser that fails is left to fail again when its
        /// class is used.
        /// </summary>
        private static void InitialiseRegisteringClasses()
        {
            if (classesInitialised)
                return;
            classesInitialised = true;

            string self = typeof(UnivIDType).Assembly.GetName().Name;
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (!assembly.GetReferencedAssemblies().Any(a => a.Name == self))
                    continue;

                Type[] classes;
                try
                {
                    classes = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    classes = e.Types.Where(t => t != null).ToArray();
                }

                foreach (Type t in classes)
                {
                    if (t.ContainsGenericParameters)
                        continue;

                    bool registers = t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Any(f => typeof(UnivIDType).IsAssignableFrom(f.FieldType));
                    if (!registers)
                        continue;

                    try
                    {
                        RuntimeHelpers.RunClassConstructor(t.TypeHandle);
                    }
                    catch (TypeInitializationException)
                    {
                    }
                }
            }
        }

        public override string ToString()
        {
            return name;
        }
    }
}
