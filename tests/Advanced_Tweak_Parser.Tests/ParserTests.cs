using System;
using System.IO;
using PerCederberg.Grammatica.Runtime;
using Xunit;

namespace Advanced_Tweak_Parser.Tests
{
    public class ParserTests
    {
        private static Node Parse(string script)
        {
            return new AdvancedTweakParser(new StringReader(script)).Parse();
        }

        [Theory]
        [InlineData("\r\n")]
        [InlineData("\n")]
        public void ScriptGivesTheTokensProgramSwitchesOn(string lineEnd)
        {
            string[] lines = {
                "quick dmg Damage", "file weapons.xml", "edit Bazooka", "Damage = 60", "dmg += 5",
                "#WindSpeed = 4", "children Bazooka", "children @Weapon", "// a comment"
            };
            AdvancedTweakConstants[] ids = {
                AdvancedTweakConstants.QUICK, AdvancedTweakConstants.FILE, AdvancedTweakConstants.EDIT,
                AdvancedTweakConstants.ASSIGNMENT, AdvancedTweakConstants.ASSIGNMENT, AdvancedTweakConstants.DIRECT_EDIT_VALUE,
                AdvancedTweakConstants.CHILDREN, AdvancedTweakConstants.CHILDREN
            };

            // The trailing line end ends the last statement as a file would, under both CRLF and
            // LF.
            Node root = Parse(string.Join(lineEnd, lines) + lineEnd);

            Assert.Equal(ids.Length, root.Count);
            for (int i = 0; i < ids.Length; i++)
            {
                Token token = (Token)root[i];
                Assert.Equal((int)ids[i], token.Id);
                // The image is the whole statement without its line end.
                Assert.Equal(lines[i], token.Image);
            }
        }

        [Theory]
        [InlineData("?")]
        [InlineData("author = me")]
        [InlineData("")]
        public void ScriptThatDoesNotParseThrowsNamingTheLine(string script)
        {
            Exception error = Assert.ThrowsAny<Exception>(() => Parse(script));
            Assert.Contains("line 1", error.Message);
        }
    }
}
