namespace Cymevel.Mercenary2.Resource.Internal
{
    /// <summary>
    /// Paths of resources by name and type: under Resources in the player, under the project's
    /// Assets/Resources in the editor.
    /// </summary>
    public static class LJResPath
    {
        private const string EditorRoot = "Assets/Resources";

        /// <summary>
        /// Path for Resources.Load, without extension. Config files sit at the top of Resources,
        /// the others in a folder named after their type.
        /// </summary>
        public static string GetResLocalPath(string name, ResTypeEnum type)
        {
            if (type == ResTypeEnum.Config || type == ResTypeEnum.None)
            {
                return name;
            }
            return string.Format("{0}/{1}", type, name);
        }

        public static string GetResEditorPath(string name, ResTypeEnum type)
        {
            return string.Format("{0}/{1}", EditorRoot, GetResLocalPath(name, type));
        }
    }

    /// <summary>
    /// File extension of the resources of a packet kind.
    /// </summary>
    public static class LJResPktEditor
    {
        public static string GetResFileExtension(ResPackTypeEnum type)
        {
            return type == ResPackTypeEnum.Configs ? ".txt" : string.Empty;
        }
    }

    public static class LJResGlobalInternal
    {
        /// <summary>
        /// Running in the Unity editor, where resources are read from the project.
        /// </summary>
        public static bool IsEditor
        {
            get { return UnityEngine.Application.isEditor; }
        }
    }
}
