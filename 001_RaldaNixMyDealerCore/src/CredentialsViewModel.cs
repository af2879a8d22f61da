namespace RaldaNix.MyDealer.Core
{
    public class CredentialsViewModel : MvxBaseViewModel
    {
        public CredentialsViewModel(IModelFacade modelFacade) : base(modelFacade)
        {
        }

        public void Init(AccountValidationType accountValidationType, string checkValidation)
        {
        }
    }
}
