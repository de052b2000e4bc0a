Ext.define('$appnamespace$', {
    extend: 'Ext.panel.Panel',
    xtype: '$safeitemnamelower$',
    viewModel: {
        type: '$safeitemnamelower$'
    },
    bind: {
        title: '{name}'
    }
});
