/*
 * Builds a batch processing service backed by a database repository, which is handed over lazily
 * and resolved only when an implementation is requested.
 */
using System;

using RaltaDor.IceNet.Core.Database;

namespace RaltaDor.IceNet.Domain.BatchProcessing.Engine.Implementation
{
   //-------------------------------------------------------------------------------------------------------
   // Repository-based batch processing service factory
   //-------------------------------------------------------------------------------------------------------
   public class RepositoryBatchProcessingServiceImplFactory : IBatchProcessingServiceImplFactory
   {
      //-------------------------------------------------------------------------------------------------------
      // Creates a batch processing service with given parameters
      //-------------------------------------------------------------------------------------------------------
      public IBatchProcessingServiceImpl CreateImplementation( Lazy<IDatabaseRepository> pRepository , string useName )
      {
         // Reading Value creates the repository on first use, so any construction error surfaces
         // here; later calls with the same Lazy reuse that instance, though each call returns a
         // new service.
         return new RepositoryBatchProcessingServiceImpl( pRepository.Value );
      }

   }
}
