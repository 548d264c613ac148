/*
 * Delegate for handlers notified with an array of path strings.
 */
namespace ProjectManager.Actions
{
    public delegate void ProjectModifiedHandler(string[] paths);
}
