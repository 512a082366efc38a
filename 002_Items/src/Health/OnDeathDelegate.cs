/*
 * Parameterless callback signature for death notifications in the Health namespace.
 */
namespace Health
{
    public delegate void OnDeathDelegate();
}
