using System;
using System.Collections.Generic;
using CefDependency;
using Xunit;

namespace Backend.Tests.Tasks
{
    public class ActionResultTests
    {
        [Fact]
        public void AnActionAddressGivesItsActionNameAndParameters()
        {
            string name;
            IDictionary<string, string> parameters;
            // A bare token ("flag", no "=") is left out.
            Assert.True(ActionResult.getActionName(new Uri("action://mytest?id=100&id=2&flag"), out name, out parameters));
            Assert.Equal("mytest", name);
            Assert.Equal("100,2", parameters["id"]);
            Assert.Single(parameters);
        }
    }
}
