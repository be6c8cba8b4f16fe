using Torvonix.Foundation.BusinessObjects;
using Torvonix.Foundation.BusinessOrchestration.NameGeneratorManagement;
using Torvonix.Foundation.BusinessOrchestration.NameGeneratorManagement.InputObjects;
using Torvonix.Foundation.Common.Base;
using System;
using System.ServiceModel;
using TestScenarios.GenericServicesScenario;

namespace TestScenarios.NameGenerator
{
    /// <summary>
    /// Name Generator scenario class.
    /// </summary>
    public class NameGeneratorScenario
    {
        /// <summary>
        /// NameGenerator instance.
        /// Should be called after created via the Setup.
        /// </summary>
        public Torvonix.Foundation.BusinessObjects.NameGenerator NameGenerator
        {
            get
            {
                return _nameGenerator;
            }
        }

        private Torvonix.Foundation.BusinessObjects.NameGenerator _nameGenerator = null;
        private String _entityName = null;
        private GeneratorTokenCollection _tokensToCreate = null;
        private bool _overrideExistingIfChanged = false;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="entityName">own entity name to create NameGenerator for</param>
        public NameGeneratorScenario(String entityName)
        {
            _entityName = entityName;
            _overrideExistingIfChanged = false;
            _tokensToCreate = new GeneratorTokenCollection();
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="entityName">own entity name to create NameGenerator for</param>
        /// <param name="overrideExistingIfChanged">Should it substitute the Name Generator if the tokens changed after setup is called</param>
        public NameGeneratorScenario(String entityName, Boolean overrideExistingIfChanged)
        {
            _entityName = entityName;
            _overrideExistingIfChanged = overrideExistingIfChanged;
            _tokensToCreate = new GeneratorTokenCollection();
        }

        /// <summary>
        /// Add a token to be set up with the NameGenerator.
        /// Cascade invocation is allowed for multiple tokens setup by enabling conféguration to override the NameGenerator
        /// </summary>
        /// <param name="calculationMethod">Operation that this calculation will use</param>
        /// <param name="tokenName">Token's internal name</param>
        /// <param name="tokenDescription">Token's description</param>
        /// <param name="tokenFormat">Token's format</param>
        /// <param name="tokenValue">value ot be fixed in the token(caso uses)</param>
        public void AddToken(CalculationMethod calculationMethod, String tokenName, string tokenDescription, String tokenFormat, String tokenValue = null)
        {
            // An empty or null token name is refused outright.
            if (tokenName == null || tokenName.Length <= 0)
            {
                throw new Exception("Token name cannot be empty or null!");
            }

            // Duplicate names are rejected here, before anything is sent to the server; the
            // comparison is ordinal and case-sensitive.
            foreach (GeneratorToken token in _tokensToCreate)
            {
                if (tokenName == token.Name)
                {
                    throw new Exception(string.Format("A token with the given name({0}) already exists!", tokenName));
                }
            }

            GeneratorToken newToken = new GeneratorToken()
            {   
                CalculationMethod = calculationMethod,
                Name = tokenName,
                Order = _tokensToCreate.Count + 1,
                Description = tokenDescription,
                Format = tokenFormat,
                Value = tokenValue
            };
            _tokensToCreate.Add(newToken);
            _overrideExistingIfChanged = true;
        }


        /// <summary>
        /// Add a token to be set up with the NameGenerator.
        /// Cascade invocation is allowed for multiple tokens setup by enabling conféguration to override the NameGenerator
        /// </summary>
        /// <param name="calculationMethod">Operation that this calculation will use</param>
        /// <param name="tokenName">Token's internal name</param>
        /// <param name="tokenDescription">Token's description</param>
        /// <param name="tokenFormat">Token's format</param>
        /// <param name="calendarPath">path of the calendar to be set in the token(caso uses)</param>
        /// <param name="tokenValue">value ot be fixed in the token(caso uses)</param>
        public void AddToken(CalculationMethod calculationMethod, String tokenName, string tokenDescription, String tokenFormat, String calendarPath, String tokenValue = null)
        {
            if (tokenName == null || tokenName.Length <= 0)
            {
                throw new Exception("Token name cannot be empty or null!");
            }

            // Same duplicate check as the other overload; the only difference between the two is
            // the calendar path.
            foreach (GeneratorToken token in _tokensToCreate)
            {
                if (tokenName == token.Name)
                {
                    throw new Exception(string.Format("A token with the given name({0}) already exists!", tokenName));
                }
            }

            GeneratorToken newToken = new GeneratorToken()
            {
                CalculationMethod = calculationMethod,
                Name = tokenName,
                Order = _tokensToCreate.Count + 1,
                Description = tokenDescription,
                Format = tokenFormat,
                CalendarPath = calendarPath,
                Value = tokenValue
            };
            _tokensToCreate.Add(newToken);
            _overrideExistingIfChanged = true;
        }

        /// <summary>
        /// Creates a default NameGenerator obj and saves it in the server.
        /// </summary>
        public void Setup()
        {
            if (_entityName == null || _entityName.Length == 0)
            {
                throw new Exception("Entity Name cannot be null or empty");
            }

            String nameGeneratorName = _entityName + "NameGenerator";
            
            // see if there's a name Generator for this entity
            try
            {
                // The generator name is the entity name followed by "NameGenerator", so two
                // scenarios built for the same entity share one server object.
                _nameGenerator = GenericGetsScenario.GetObjectByName<Torvonix.Foundation.BusinessObjects.NameGenerator>(_entityName + "NameGenerator");
                // A terminated generator is brought back instead of being created again, so a name
                // left behind by an earlier teardown can be reused.
                if (_nameGenerator.UniversalState == UniversalState.Terminated)
                {
                    UnterminateNameGeneratorInput unterminateInput = new UnterminateNameGeneratorInput()
                    {
                        NameGenerator = _nameGenerator
                    };
                    _nameGenerator = unterminateInput.UnterminateNameGeneratorSync().NameGenerator;
                }

                // With no tokens added there is nothing to compare, so the stored tokens are kept.
                if (_overrideExistingIfChanged && _tokensToCreate.Count > 0)
                {
                    // A different token count is treated as a change straight away; when the
                    // counts match, each position is compared instead.
                    Boolean hasChanged = _nameGenerator.Tokens.Count != _tokensToCreate.Count;
                    if (!hasChanged)
                    {
                        // Only calculation method, order, name and format are compared, so a
                        // change to just the description, value or calendar path does not trigger
                        // an update.
                        for (int i = 0; i < _nameGenerator.Tokens.Count; i++)
                        {
                            // since we don't have the persistantId, this will have to do
                            if (_nameGenerator.Tokens[i].CalculationMethod != _tokensToCreate[i].CalculationMethod
                                || _nameGenerator.Tokens[i].Order != _tokensToCreate[i].Order
                                || _nameGenerator.Tokens[i].Name != _tokensToCreate[i].Name
                                || _nameGenerator.Tokens[i].Format != _tokensToCreate[i].Format)
                            {
                                hasChanged = true;
                                break;
                            }

                        }
                    }

                    // if the tokens were changed, update NameGenerator
                    if (hasChanged)
                    {
                        // The stored tokens are replaced as a whole by the local collection, not
                        // merged with it.
                        _nameGenerator.Tokens = _tokensToCreate;
                        UpdateNameGeneratorInput input = new UpdateNameGeneratorInput()
                        {
                            NameGenerator = this._nameGenerator
                        };
                        _nameGenerator = input.UpdateNameGeneratorSync().NameGenerator;
                    }
                }
                return;
            }
            catch (FaultException e)
            {
                // Only the fault with subcode "20001" means the generator was not found and lets
                // the code go on to create it; every other fault is rethrown.
                if (e.Code.SubCode.Name != "20001")
                {
                    throw;
                }
            }
            catch (Exception e)
            {
                // A non-fault exception only falls through to creation when its message reports
                // that no data was found; anything else is rethrown.
                if (!e.Message.Contains("No Data Found for"))
                {
                    throw;
                }
            }

            // The create path is reached only when the lookup threw. In that case _nameGenerator
            // is still null, unless the throw came during the unterminate or update step after a
            // successful lookup.
            if (_nameGenerator == null)
            {
                _nameGenerator = new Torvonix.Foundation.BusinessObjects.NameGenerator()
                {
                    Name = nameGeneratorName
                };

                // add basic tokens if no tokens were provided
                if (_tokensToCreate.Count == 0)
                {
                    GeneratorToken entityNameToken = new GeneratorToken()
                    {
                        CalculationMethod = CalculationMethod.EntityName,
                        Name = "EntityNameToken",
                        Order = 1,
                        Description = "First Token for the " + nameGeneratorName,
                        Format = null,
                        Value = _entityName
                    };
                    GeneratorToken dateTimeToken = new GeneratorToken()
                    {
                        CalculationMethod = CalculationMethod.DateTime,
                        Name = "DateTimeToken",
                        Order = 2,
                        Description = "Second Token for the " + nameGeneratorName,
                        Format = "yyyyMMdd"
                    };
                    GeneratorToken rollOverCounterToken = new GeneratorToken()
                    {
                        CalculationMethod = CalculationMethod.RollOverCounter,
                        Name = "RollOverCounterToken",
                        Order = 3,
                        Description = "Third Token for the " + nameGeneratorName,
                        Format = "0000"
                    };

                    // add to the collections of tokens to create;
                    _tokensToCreate.Add(entityNameToken);
                    _tokensToCreate.Add(dateTimeToken);
                    _tokensToCreate.Add(rollOverCounterToken);
                }

                // The created generator keeps the same collection object that AddToken fills,
                // including the default tokens added above.
                _nameGenerator.Tokens = _tokensToCreate;
                var input = new CreateNameGeneratorInput()
                {
                    NameGenerator = _nameGenerator
                };
                _nameGenerator = input.CreateNameGeneratorSync().NameGenerator;
            }
        }


        /// <summary>
        /// Terminates the NameGenerator
        /// </summary>
        public void TearDown()
        {
            if (_nameGenerator != null)
            {
                // Teardown terminates the generator rather than deleting it; Setup can later
                // unterminate it under the same name.
                TerminateNameGeneratorInput input = new TerminateNameGeneratorInput()
                {
                    NameGenerator = this._nameGenerator,
                    IgnoreLastServiceId = true
                };
                input.TerminateNameGeneratorSync();
            }
        }
    }
}
