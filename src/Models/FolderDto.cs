/*
 * Shapes for a folder listing. FolderDto is one entry, and FoldersList wraps the entries with the
 * directory and back paths, an existence flag and a reason string. SubFolder holds an index and
 * two string values.
 */
using System.Collections.Generic;

namespace Cytanix.Models
{
    public class FolderDto
    {
        public string dir { get; set; }
        public int index { get; set; }
        public string name { get; set; }
        public string path { get; set; }
        public long size { get; set; }
        public string type { get; set; }
    }

    public class FoldersList
    {
        public List<FolderDto> listofFolders { get; set; }
        public string dirpath { get; set; }
        public string folderbackpath { get; set; }
        public bool isFolderExists { get; set; }
        public string reason { get; set; }
    }

    public class SubFolder
    {
        public int index { get; set; }
        public string value { get; set; }
        public string selvalue { get; set; }
    }
}
