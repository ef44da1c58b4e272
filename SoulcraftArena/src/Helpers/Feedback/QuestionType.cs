/*
 * Feedback question kinds backed by a byte: weighted, multiple choice and free text.
 */
namespace SoulcraftArena.Helpers.Feedback
{
    public enum QuestionType : byte
    {
        WeightedQuestion,
        MultipleChoice,
        FreeText,
    }
}
