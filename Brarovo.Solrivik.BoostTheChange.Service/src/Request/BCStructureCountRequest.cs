/*
 * Asks for two counts in a single query by calling countContents twice, once over the project
 * structure and once over the observation structure. The results come back under the aliases
 * projectContents and observationContents. Both structure ids are read from configuration once, in
 * the constructor, and their private setters keep them fixed afterwards.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using System;

namespace Brarovo.Solrivik.BoostTheChange.Service.Request
{
    public class BCStructureCountRequest : GraphQLRequest
    {
        public String ProjectStructureId { get; private set;}

        public String ObservationStructureId { get; private set;}

        public override String Query
        {

            get
            {
                // The aliases are needed because the same field is selected twice with different
                // arguments; without them the two countContents selections would conflict.
                return
                    @"query ($projectStructureId: String!, $observationStructureId: String!) {
                    projectContents: countContents(searchTerms: {structureId:$projectStructureId}) 
                    observationContents: countContents(searchTerms: {structureId:$observationStructureId})
                }";

            }
        }

        public override Object Variables
        {

            get { return new { projectStructureId = ProjectStructureId, observationStructureId = ObservationStructureId }; }

        }

        #region Constructor

        public BCStructureCountRequest() : base()
        {
            ProjectStructureId = ConfigurationFacade.Configuration.BoostTheChange["projectStructureId"].ToString();
            ObservationStructureId = ConfigurationFacade.Configuration.BoostTheChange["observationStructureId"].ToString();            
        }

        #endregion

    }
}
