/*
 * Holds a relocation plan: an ordered list of file and directory entries plus a byte count that
 * callers fill in while scanning. Callers add to the list directly, and Size is set by callers
 * rather than computed from the items.
 */
using System;
using System.Collections.Generic;

namespace ResourceHelperUtil
{
    public class ResourceMoveTask
    {
        private List<ResourceMoveTaskItem> resoureList = new List<ResourceMoveTaskItem>();

        /// <summary>
        /// isEmpty looks only at the list, so a task can be non-empty with Size zero when every
        /// file already exists at its destination.
        /// </summary>
        private long size = 0L;

        public long Size
        {
            get { return size; }
            set { size = value; }
        }

        public List<ResourceMoveTaskItem> ResourceList
        {
            get { return resoureList; }
        }

        public bool isEmpty
        {
            get
            {
                return resoureList.Count == 0;
            }
        }
    }

    public class ResourceMoveTaskFileItem : ResourceMoveTaskItem
    {
        public String SrcPath { get; set; }

        public String DstPath { get; set; }

        public long Size { get; set; }

        public ResourceMoveTaskFileItem(String srcPath, String dstPath, long size)
        {
            this.SrcPath = srcPath;
            this.DstPath = dstPath;
            this.Size = size;
        }
    }

    public class ResourceMoveTaskDirItem : ResourceMoveTaskItem
    {
        /// <summary>
        /// A folder from the old tree, recorded after all of its contents.
        /// </summary>
        public String RemainPath { get; set; }

        public ResourceMoveTaskDirItem( String remainPath )
        {
            this.RemainPath = remainPath;
        }
    }


}
