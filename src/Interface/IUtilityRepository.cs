/*
 * The members of UtilityRepository that the pages and dialogs call through their
 * utilityRepository field.
 */
namespace RenteVik.Interface
{
    internal interface IUtilityRepository
    {
        void EnableblureffectonMainwindow();

        void DisableblureffectonMainwindow();

        void SelectingsecuredPath();

        void Checkstepscompleted();

        void Enablesummary();

        void Enableresultwindow();

        bool Validatingsteps();

        string GeneratePackage(string cryptoPassword);

        bool GetProfilesJSON(string filename, ref string jsonobject);

        void LoadrightprofileList();

        void ShowHTMLHelpTopic(HelpIdDefines TopicID, string anchor);
    }
}
