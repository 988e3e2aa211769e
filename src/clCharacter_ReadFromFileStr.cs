/*
 * Declares clCharacter's private per-field binary reader delegate signature.
 */
namespace LogicEngine
{
public partial class clCharacter
{
    private delegate void DReadclCharacterField(GBufferReader br, clCharacter obj);
}
}
