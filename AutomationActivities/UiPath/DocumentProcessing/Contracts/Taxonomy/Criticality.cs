/*
 * Two levels numbered from 1, so the zero default names no member.
 */
namespace UiPath.DocumentProcessing.Contracts.Taxonomy;

internal enum Criticality
{
    Must = 1,
    Should = 2
}
