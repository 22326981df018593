/*
 * Loads the assets named in a plain-text list into the libraries given to LoadContent. Each used
 * line is a key and an asset name. The key picks a library and a category folder,
 * SearchContentFolder finds a subfolder named like the asset, and AddToLibrary loads every .xnb in
 * that folder under the asset name. The libraries, contentPath and folderFound are static and
 * shared across calls, so one search finishes before the next line is read.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework.Content;
using AotPC.Interfaces;
using System.Diagnostics;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;

namespace AotPC.ContentLibraries
{
    public class ContentLoader
    {
        /// <summary>
        /// Set by LoadContent; a null library makes any line with its key fall through to the
        /// ArgumentException in ReadFromFile.
        /// </summary>
        static ModelLibrary<Model> ModelLibrary;
        static TextureLibrary<Texture2D> TextureLibrary;
        static TextureLibrary<Texture2D> ImageLibrary;
        static SoundLibrary<SoundEffect> SfxLibrary;
        static SoundLibrary<Song> SoundTrackLibrary;

        /// <summary>
        /// Shared by the recursive SearchFolder calls, so a match found deep in one branch also
        /// stops the loops in every caller.
        /// </summary>
        static bool folderFound = false;
        /// <summary>
        /// Result of the last search: the matching folder relative to the content root, or the
        /// category folder itself when nothing matched; AddToLibrary then loads from it.
        /// </summary>
        static string contentPath;

        public static void LoadContent(ContentManager Content, string file,
            ModelLibrary<Model> modelLibrary, TextureLibrary<Texture2D> textureLibrary, TextureLibrary<Texture2D> imageLibrary, SoundLibrary<SoundEffect> sfxLibrary, 
            SoundLibrary<Song> soundTrackLibrary)
        {
            ModelLibrary = modelLibrary;
            TextureLibrary = textureLibrary;
            ImageLibrary = imageLibrary;
            SfxLibrary = sfxLibrary;
            SoundTrackLibrary = soundTrackLibrary;


            if (File.Exists(file))
            {
                ReadFromFile(Content, file);
            }
            else
            {
                throw new FileNotFoundException(file + " not found");
            }
        }

        private static void ReadFromFile(ContentManager Content, string file)
        {
            using (StreamReader reader = new StreamReader(file))
            {
                string line = null;
                string[] parts = null;

                while ((line = reader.ReadLine()) != null)
                {
                    line = line.Trim();
                    parts = line.Split(' ');

                    // A line that does not split into exactly two parts is skipped without error,
                    // e.g. 'T', 'T a b', 'T  Grass' with two spaces, or an empty line.
                    if (line.StartsWith("//") || parts.Length != 2 || line.Length == 0 || line == "")
                    {
                        //Comment or malformed line
                        continue;
                    }

                    // Example: 'T Grass' searches Textures/ and its subfolders for a folder named
                    // Grass and loads its assets under the key Grass.
                    if (parts[0] == "M" && ModelLibrary != null)
                    {
                        SearchContentFolder(Content.RootDirectory, "Models/", parts[1]);
                        AddToLibrary<Model>(Content, ModelLibrary, contentPath, parts[1]);
                    }
                    else if (parts[0] == "T" && TextureLibrary != null)
                    {
                        SearchContentFolder(Content.RootDirectory, "Textures/", parts[1]);
                        AddToLibrary<Texture2D>(Content, TextureLibrary, contentPath, parts[1]);
                    }
                    else if (parts[0] == "SE" && SfxLibrary != null)
                    {
                        SearchContentFolder(Content.RootDirectory, "Audio/SoundEffects/", parts[1]);
                        AddToLibrary<SoundEffect>(Content, SfxLibrary, contentPath, parts[1]);
                    }
                    else if (parts[0] == "ST" && SoundTrackLibrary != null)
                    {
                        SearchContentFolder(Content.RootDirectory, "Audio/SoundTrack/", parts[1]);
                        AddToLibrary<Song>(Content, SoundTrackLibrary, contentPath, parts[1]);
                    }
                    else if (parts[0] == "I" && ImageLibrary != null)
                    {
                        SearchContentFolder(Content.RootDirectory, "Images/", parts[1]);
                        AddToLibrary<Texture2D>(Content, ImageLibrary, contentPath, parts[1]);
                    }
                    else
                    {
                        // Reached for an unknown key, and also for a known key whose library was
                        // passed as null.
                        throw new ArgumentException("Non-recognized Key: " + parts[0] + " in " + file);
                    }
                }
            }
        }

        private static void SearchContentFolder(string contentRoot, string root, string asset)
        {

            // Makes sure root and category join with one slash, e.g. 'Content' and 'Models/' give
            // 'Content/Models/'.
            if (!contentRoot.EndsWith("/"))
            {
                contentRoot += "/";
            }

            // Reset before each search; otherwise a previous hit would stop this search at once
            // and leave its path in place.
            contentPath = root;
            folderFound = false;
            SearchFolder(contentRoot, root, asset);
        }

        private static void SearchFolder(string contentRoot, string root, string asset)
        {
            //Wir durchsuchen zunächst jeden Ordner von Content/Root nach dem AssetPath, und wenn wir einen finden, 
            //setzen wir den ContentPath auf diese Location, was wir im Manager benutzen können um die Files zu laden
            string pathToSearch = contentRoot + root;
            DirectoryInfo rootDir = new DirectoryInfo(pathToSearch);

            DirectoryInfo[] currentDirs = rootDir.GetDirectories();


            foreach (DirectoryInfo dir in currentDirs)
            {

                if (folderFound)
                {
                    break;
                }

                // The name match is exact and case-sensitive; the first hit in enumeration order
                // wins, so a name present under two folders loads only one of them.
                if (dir.Name == asset)
                {
                    folderFound = true;
                        contentPath = root + dir.Name;
                    break;
                }

                // Recurses before the next sibling, so a folder's whole subtree is searched first.
                SearchFolder(contentRoot, root + dir.Name + "/", asset);
            }
        }

        private static void AddToLibrary<T>(ContentManager Content, ILibrary<T> library, string root, string key)
        {

            // Only files directly in this folder are read; subfolders are not descended into.
            DirectoryInfo currentDir = new DirectoryInfo(Content.RootDirectory + "/" + root);
            FileInfo[] currentFiles = currentDir.GetFiles();

            foreach (FileInfo file in currentFiles)
            {
                try
                {
                    if (file.Extension == ".xnb")
                    {
                        // Example: Tree.xnb becomes Tree and is loaded as root/Tree; every .xnb
                        // here goes under the same key, so one key can hold several assets.
                        string fileName = file.Name.Replace(file.Extension, "");
                        library.AddAsset(key, Content.Load<T>(root + "/" + fileName));
                    }
                    else
                    {
                        continue;

                    }
                }
                catch (ContentLoadException e)
                {
                    // A file that fails to load is traced and skipped, and the rest of the folder
                    // still loads.
                    Trace.WriteLine(e.Message);
                }

            }
        }

        public static void UnLoadContent()
        {
            if (ModelLibrary != null)
                ModelLibrary.EmptyLibrary();
            if (TextureLibrary != null)
                TextureLibrary.EmptyLibrary();
            if (ImageLibrary != null)
                ImageLibrary.EmptyLibrary();
            if (SfxLibrary != null)
                SfxLibrary.EmptyLibrary();
            if (SoundTrackLibrary != null)
                SoundTrackLibrary.EmptyLibrary();
            
        }
    }
}
