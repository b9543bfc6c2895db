namespace ResourceHelperUtil
{
    /// <summary>
    /// 资源迁移任务的一项：文件（ResourceMoveTaskFileItem）或待删除的旧目录（ResourceMoveTaskDirItem）
    /// </summary>
    public abstract class ResourceMoveTaskItem
    {
    }
}
