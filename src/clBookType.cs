using System.Collections.Generic;

namespace LogicEngine
{
    public partial class clBookType
    {
        public override string ToString()
        {
            // The author tag text, a space, then the name in double quotes.
            return Autor + " \"" + Name + "\"";
        }

        public void CreateDynamic()
        {
        }
        /// <summary>
        /// Полоса в книге
        /// </summary>
        public int GetSkill()
        {
            // Skill gain is three points per level above the first, so level 1 gives 0 and level 4
            // gives 9. A level of 0 gives -3.
            return (Level - 1) * 3;
        }
        /// <summary>
        /// Строчек в книге
        /// </summary>
        public int GetLiteracy()
        {
            // The literacy required equals the level, with no offset, so level 1 needs literacy 1.
            return Level;
        }

        /// <summary>
        /// Получит гр-з знаний текста
        /// </summary>
        public clKnowledgeList GetKnowledgeList()
        {
            // This is a one-shot take. The entry is removed from SM.BookKnowledge once read, so a
            // second call for the same ID returns null.
            clKnowledgeList li = null;
            if (SM.BookKnowledge.ContainsKey(ID))
            {
                li = SM.BookKnowledge[ID];
                SM.BookKnowledge.Remove(ID);
            }

            return li;
        }

        /// <summary>
        /// Получит исчерпывающий ли обьем книги для успешного изучения
        /// </summary>
        public bool Finished(clCharacter character)
        {
            // A character who has never opened this book has no entry and is never finished, even
            // when GetBookExp() is 0 or less.
            if (character.Books.ContainsKey(ID))
                return character.Books[ID] >= GetBookExp();

            return false;
        }

        public int GetBookExp()
        {
            // This is the skill gain plus 2, times half of CONST.EXP_FOR_LEVEL. For level 1 and
            // EXP_FOR_LEVEL 100 it is 2 * 100 / 2 = 100, and for level 3 it is 8 * 100 / 2 = 400.
            // The multiply happens before the integer divide, so an odd product is rounded down
            // only once. A large Level can overflow int.
            return ((this.Level-1) * 3 + 2) * CONST.EXP_FOR_LEVEL / 2;
        }

        public clKnowledgeType GetKnowledge()
        {
            return null;
        }

        /// <summary>
        /// Сколько настроения добавляет
        /// </summary>
        public int GetMood()
        {
            // Only fiction adds mood, and always exactly one point.
            return IsFiction ? 1 : 0;
        }
    }
}
