using Xunit;

namespace VocaTests
{
    public class PackTests
    {
        [Fact]
        public void PackManagerReadsAWordBackFromTheTextPack()
        {
            using (AppData data = new AppData())
            {
                data.WriteText("GradeA.txt",
                    "No\tDay\tSubject\tSubjectKorean\tImage\tWordAudio\tSentenceAudio\tNum\tWord\tType\tMeaning\tRelType\tRelWord\tSentence\tSentenceKorean",
                    "1\tDay3\tFamily\t가족\ta_family_01\ta_family_01\ta_family_01_s\t1\tfather\t명사\t아버지\t관련어\tdad\tMy father is tall.\t나의 아버지는 키가 크다.");

                PackManager.Initialize();

                Word word = PackManager.FindStandardWord2("father");
                Assert.Equal(1, word.iInx);
                Assert.Equal(3, word.iDay);
                Assert.Equal(WordType.Noun, word.emType);
                Assert.Equal("아버지", word.szDefinition);
                Assert.Equal("a_family_01.mp3", word.szWordAudioFile);
                Assert.Equal("Family", word.cSubject.szSubject);
                Assert.Same(word.cSubject, PackManager.Grades[0].lcSubjects[0]);
            }
        }
    }
}
