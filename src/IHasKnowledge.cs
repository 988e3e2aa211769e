/*
 * Contract for objects that expose a clKnowledgeType through GetKnowledge.
 */
namespace LogicEngine
{
    public interface IHasKnowledge
    {
        clKnowledgeType GetKnowledge();
    }
}
